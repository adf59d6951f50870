/*
 * Builds in code the visual templates for the pending-orders list: one card per order and, inside
 * it, one row per order line with that line's modifiers beneath. LoadPendingOrderTemplate lays out
 * the card and fills its details area from the order's Details collection using
 * LoadOrderDetailTemplate, which in turn fills its modifier area using CreateModifierTemplate. All
 * content comes from bindings by property name against whichever order, line or modifier object
 * becomes the BindingContext. User input is routed to the page's handlers AddtoCart, ArrowPressed,
 * ItemView_SelectedClicked and Info.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Customviews;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using LansaTec.Helpers;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {

       

        /// <summary>
        /// Returns object so it can serve as the factory passed to DataTemplate; each call creates
        /// a fresh Frame tree, so cards never share controls, and each card binds to its own order.
        /// </summary>
        private object LoadPendingOrderTemplate()
        {
            Frame frame = new Frame
            {
                BackgroundColor = Color.White,
                HasShadow = true,
                CornerRadius = 10f,
                Padding = new Thickness(3)
            };

            // Layout is five auto-height rows and four columns (auto, 2*, auto, 1*): row 0 holds
            // calendar, date, Add and arrow; row 1 the table number; row 2 the lines; row 3 a
            // separator; row 4 the total. Example: with 300 units left after the auto columns,
            // column 1 gets 200 and column 3 gets 100.
            Grid grid = new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                BackgroundColor = Color.White
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Image calendar = new Image
            {
                Source = "calendaricon",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start
            };
            // No row or column is set, so the calendar sits in the defaults, row 0 and column 0.
            grid.Children.Add(calendar);

            MyLabel tableLabel = new MyLabel
            {
                Margin = new Thickness(5),
                TextColor = Color.Black
            };
            Grid.SetRow(tableLabel, 1);
            // The span over columns 0 and 1 lets the caption and number run under both the
            // calendar and the date.
            Grid.SetColumnSpan(tableLabel, 2);
            FormattedString tableText = new FormattedString();
            tableText.Spans.Add(new Span { Text = "Table number: ", TextColor = Color.Black });
            Span tableNumber = new Span { TextColor = Color.Black, FontSize = 15 };
            // Only this span is bound, so the caption text stays fixed while the number changes
            // per order.
            tableNumber.SetBinding(Span.TextProperty, "table_number");
            tableText.Spans.Add(tableNumber);
            tableLabel.FormattedText = tableText;
            grid.Children.Add(tableLabel);

            MyLabel dateLabel = new MyLabel
            {
                TextColor = Constants.Black,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 17
            };
            dateLabel.Bold = true;
            Grid.SetColumn(dateLabel, 1);
            // Bound without a converter or format string, so the date appears exactly as the
            // order's batch_invoice_date_utc0 value renders as text.
            dateLabel.SetBinding(Label.TextProperty, "batch_invoice_date_utc0");
            grid.Children.Add(dateLabel);

            Button addButton = new Button
            {
                Text = "Add",
                IsVisible = false,
                TextColor = Color.White,
                FontSize = 10,
                BackgroundColor = Constants.Blue,
                CornerRadius = 10
            };
            // Left in row 0 beside the date; IsVisible is not bound here, so every card starts
            // with the button hidden.
            Grid.SetColumn(addButton, 2);
            addButton.Clicked += AddtoCart;
            grid.Children.Add(addButton);

            Image arrowImage = new Image { Source = "arrow" };
            Grid.SetColumn(arrowImage, 3);
            // The arrow's angle follows the order's Rotation value, letting the expanded state
            // show through the model rather than through this control.
            arrowImage.SetBinding(VisualElement.RotationProperty, "Rotation");
            TapGestureRecognizer arrowTap = new TapGestureRecognizer();
            arrowTap.Tapped += ArrowPressed;
            arrowImage.GestureRecognizers.Add(arrowTap);
            grid.Children.Add(arrowImage);

            StackLayout details = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(details, 2);
            Grid.SetColumnSpan(details, 4);
            // The details, separator, total caption and total amount all bind to the same
            // isVisible flag, so one value expands or collapses everything below row 1 together.
            details.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            details.SetBinding(BindableLayout.ItemsSourceProperty, "Details");
            // Each entry in Details gets its own tree from LoadOrderDetailTemplate, whose
            // BindingContext is that entry.
            BindableLayout.SetItemTemplate(details, new DataTemplate(LoadOrderDetailTemplate));
            grid.Children.Add(details);

            BoxView separator = new BoxView
            {
                Margin = new Thickness(15, 0, 15, 0),
                BackgroundColor = Constants.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1
            };
            // Row 3 with a span of four and side margins of 15 draws a thin rule across the card,
            // above the total.
            separator.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            Grid.SetRow(separator, 3);
            Grid.SetColumnSpan(separator, 4);
            grid.Children.Add(separator);

            MyLabel totalCaption = new MyLabel
            {
                FontSize = 20,
                TextColor = Constants.Black,
                Text = "Total"
            };
            totalCaption.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            totalCaption.Bold = true;
            Grid.SetColumn(totalCaption, 1);
            Grid.SetColumnSpan(totalCaption, 2);
            Grid.SetRow(totalCaption, 4);
            grid.Children.Add(totalCaption);

            MyLabel totalLabel = new MyLabel
            {
                TextColor = Constants.Black,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontSize = 20
            };
            totalLabel.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            Grid.SetColumn(totalLabel, 3);
            Grid.SetRow(totalLabel, 4);
            totalLabel.Bold = true;
            // The amount is shown as supplied by total_grand; nothing here formats or sums it from
            // the lines.
            totalLabel.SetBinding(Label.TextProperty, "total_grand");
            grid.Children.Add(totalLabel);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Builds one order line: quantity, name, comment icon and price, with the line's
        /// modifiers below. The whole line is a white frame whose tap re-adds the line to the
        /// cart (ItemView_SelectedClicked reads the frame and its List_Invoice_Details); the
        /// comment icon opens the comment popup (Info).
        /// </summary>
        private object LoadOrderDetailTemplate()
        {
            // Unlike the order card, the line frame has no shadow, so lines read as part of the
            // card rather than as separate cards.
            Frame frame = new Frame
            {
                BackgroundColor = Color.White,
                HasShadow = false,
                CornerRadius = 10f,
                Padding = new Thickness(3)
            };
            TapGestureRecognizer lineTap = new TapGestureRecognizer();
            lineTap.Tapped += ItemView_SelectedClicked;
            frame.GestureRecognizers.Add(lineTap);

            Grid grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            // Rows: 0 the line, 1 its modifiers.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Same four column proportions as the order card, so quantity, name, icon and price
            // line up with the date, Add and arrow columns above, shifted by the 10-unit left
            // margin.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Quantity and name take the line's colour: green once the POS approved it.
            MyLabel quantityLabel = new MyLabel
            {
                FontSize = 15
            };
            quantityLabel.Bold = true;
            // With no column set, the quantity falls in column 0, the auto-width column, which
            // sizes to the widest quantity text.
            quantityLabel.SetBinding(Label.TextProperty, "line_quantity");
            quantityLabel.SetBinding(Label.TextColorProperty, "color");
            grid.Children.Add(quantityLabel);

            MyLabel nameLabel = new MyLabel
            {
                FontSize = 15
            };
            nameLabel.Bold = true;
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "item_name");
            nameLabel.SetBinding(Label.TextColorProperty, "color");
            grid.Children.Add(nameLabel);

            Image infoImage = new Image
            {
                Source = "info",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(infoImage, 2);
            // The icon is shown only when the line's ShowComment is true; otherwise column 2 holds
            // nothing visible.
            infoImage.SetBinding(VisualElement.IsVisibleProperty, "ShowComment");
            TapGestureRecognizer infoTap = new TapGestureRecognizer();
            infoTap.Tapped += Info;
            infoImage.GestureRecognizers.Add(infoTap);
            grid.Children.Add(infoImage);

            MyLabel priceLabel = new MyLabel
            {
                TextColor = Constants.Black,
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 15
            };
            Grid.SetColumn(priceLabel, 3);
            priceLabel.SetBinding(Label.TextProperty, "line_total_grand");
            // The price's visibility follows RemoveZero, independent of the text bound from
            // line_total_grand.
            priceLabel.SetBinding(VisualElement.IsVisibleProperty, "RemoveZero");
            grid.Children.Add(priceLabel);

            StackLayout modifiers = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Starting at column 1 and spanning three columns places the modifiers under the item
            // name, indented past the quantity.
            Grid.SetRow(modifiers, 1);
            Grid.SetColumn(modifiers, 1);
            Grid.SetColumnSpan(modifiers, 3);
            modifiers.SetBinding(BindableLayout.ItemsSourceProperty, "list_modifiers");
            // CreateModifierTemplate is called on every build of a line, so each line's modifier
            // list gets its own template instance.
            BindableLayout.SetItemTemplate(modifiers, CreateModifierTemplate());
            grid.Children.Add(modifiers);

            frame.Content = grid;
            return frame;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Customviews;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using LansaTec.Helpers;
using LansaTec.Models;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {

       

        public PendingOrders()
        {
            InitializeComponent();

           
        }

        /// <summary>
        /// Builds one order card: a 5-row, 4-column grid inside a rounded frame. Each binding path
        /// ("table_number", "isVisible", "Details", "total_grand") must match a BillModel property
        /// name, or the cell stays blank with no error.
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

            Grid grid = new Grid
            {
                Margin = new Thickness(0, 20, 0, 0),
                BackgroundColor = Color.White
            };
            // Rows: 0 date, 1 table number, 2 item lines, 3 separator, 4 total. Renumbering a row
            // means updating every Grid.SetRow below.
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
            grid.Children.Add(calendar);

            MyLabel tableLabel = new MyLabel
            {
                Margin = new Thickness(5),
                TextColor = Color.Black
            };
            // The table label spans columns 0-1, so it sits under both the calendar icon and the
            // date.
            Grid.SetRow(tableLabel, 1);
            Grid.SetColumnSpan(tableLabel, 2);
            FormattedString tableText = new FormattedString();
            tableText.Spans.Add(new Span { Text = "Table number: ", TextColor = Color.Black });
            Span tableNumber = new Span { TextColor = Color.Black, FontSize = 15 };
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
            dateLabel.SetBinding(Label.TextProperty, "batch_invoice_date_utc0");
            grid.Children.Add(dateLabel);

            // Starts hidden and nothing on this page shows it, so any way to reach AddtoCart from
            // this card has to make it visible first.
            Button addButton = new Button
            {
                Text = "Add",
                IsVisible = false,
                TextColor = Color.White,
                FontSize = 10,
                BackgroundColor = Constants.Blue,
                CornerRadius = 10
            };
            Grid.SetColumn(addButton, 2);
            addButton.Clicked += AddtoCart;
            grid.Children.Add(addButton);

            Image arrowImage = new Image { Source = "arrow" };
            Grid.SetColumn(arrowImage, 3);
            // The arrow's rotation is bound to the model, so a rotation kept on the model survives
            // when the card is rebuilt.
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
            // Item lines, separator and total all follow the same "isVisible" flag, so one toggle
            // opens or collapses the whole card below the header.
            details.SetBinding(VisualElement.IsVisibleProperty, "isVisible");
            details.SetBinding(BindableLayout.ItemsSourceProperty, "Details");
            BindableLayout.SetItemTemplate(details, new DataTemplate(LoadOrderDetailTemplate));
            grid.Children.Add(details);

            BoxView separator = new BoxView
            {
                Margin = new Thickness(15, 0, 15, 0),
                BackgroundColor = Constants.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1
            };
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
            totalLabel.SetBinding(Label.TextProperty, "total_grand");
            grid.Children.Add(totalLabel);

            frame.Content = grid;
            return frame;
        }

        /// <summary>
        /// Fills in meta_data, table_id and a composite id on every line of the tapped order, then
        /// hands the whole order to the view model and closes the page.
        /// </summary>
        private void AddtoCart(object sender, EventArgs e)
        {
           
            // Assumes the page's BindingContext is a LoginViewModel; any other context throws
            // InvalidCastException here.
            LoginViewModel vm = (LoginViewModel)BindingContext;

            App.ShowIndicator(null);
            BillModel model = (sender as BindableObject).BindingContext as BillModel;
            List<BillModel> queued = new List<BillModel>();
            for (int i=0; i < model.Details.Count; i++)
            {
                BillModel item = model.Details[i];
                // Replaced on every call, so tapping Add twice rebuilds the metadata instead of
                // appending duplicates.
                item.meta_data = new List<MetaData>();
                // A line with table_id 0 takes the order's table.
                if(item.table_id==0)
                    item.table_id = model.table_id;

                string id = "";
                // Only checked lines get an option-based id; an unchecked line gets an id made of
                // its note alone.
                if (item.isChecMBox)
                {
                    ProductDetailsModel detailsModel = item.ProductDetailsModel;
                    if (detailsModel != null && detailsModel.type == Constants.PRODUCT_TYPE_VARIABLE)
                    {
                        // With an "any" attribute, only that attribute is recorded and the loop
                        // stops, so attributes after it add nothing to the id or metadata.
                        bool check = false;
                        foreach (var md in detailsModel.attributes)
                        {
                            if (md.IsAny)
                            {
                                if (check == false)
                                {
                                    item.meta_data.Add(new MetaData { key = md.name, value = md.option });
                                    id = id + md.option + Constants.SEPERATOR;
                                    check = true;
                                    break;
                                }
                            }
                            else
                            {

                                // The option the user picked takes priority over the attribute's
                                // default option.
                                string val = string.Empty;
                                if (md.SelectedOption != null)
                                    val = md.SelectedOption.option;
                                else
                                    val = md.option;
                                item.meta_data.Add(new MetaData { key = md.name, value = val });
                                id = id + val + Constants.SEPERATOR;
                            }
                        }
                    }
                    else
                    {
                        // Example: products 5 (count 2) and 7 (count 1) plus checked extra 9 give
                        // "5_2", SEPERATOR, "7_1", SEPERATOR, "9". Products with count 0 are
                        // skipped.
                        string listId = "";
                        if (item.products_list != null)
                        {
                            foreach (var opt in item.products_list)
                            {
                                if (opt.count > 0)
                                {
                                    if (!string.IsNullOrEmpty(listId))
                                        listId = listId + Constants.SEPERATOR + opt.id + "_" + opt.count;
                                    else
                                    {
                                        listId = listId + opt.id + "_" + opt.count;
                                    }
                                }
                            }
                        }
                        if (item.extra_options!=null)
                        {
                            foreach(var m in item.extra_options)
                            {
                                if (m.isChecked)
                                {
                                    // Always prefixed with the separator, so with no counted
                                    // products listId starts with a separator.
                                    listId = listId + Constants.SEPERATOR + m.id;
                                }
                            }
                        }
                        id = id + listId + Constants.SEPERATOR;
                    }

                }
                else
                {
                    // A single unchecked line is enough to mark the whole order as not added to
                    // the cart.
                    model.isCartAdded = false;
                }
                // The note goes last, so the same options with different notes give different ids.
                id = id + item.note;
                item.id = id;

                // Filled here but not used later in this method; vm.AddtoCart gets the whole
                // model.
                queued.Add(item);
                            
                
            }
            vm.isCartAdded = true;
            vm.myModel = model;
            
            App.HideIndicator();
            // The pop is not awaited, so the cart update below runs while the page is still
            // closing.
            Navigation.PopAsync();
            vm.AddtoCart(model);
        }

        /// <summary>
        /// Turns the arrow 180 degrees and flips the card's visibility flag.
        /// </summary>
        private void ArrowPressed(object sender, EventArgs e)
        {
            Image arrow = (sender as Image);
            LoginViewModel vm = (LoginViewModel)BindingContext;
            // Any angle other than exactly 0 is treated as expanded and turned back by 180, so the
            // angle can only be 0 or 180 as long as each animation completes.
            if (arrow.Rotation == 0)
            {
                arrow.RotateTo(arrow.Rotation + 180);
            }
            else
            {
               
                    arrow.RotateTo((int)arrow.Rotation - 180);
                
            }

            BillModel model = (BillModel)(sender as BindableObject).BindingContext;
            // The flag is flipped even if the rotation animation is still running, so arrow and
            // content can drift apart on quick repeated taps.
            model.isVisible = !model.isVisible;
            vm.ShowHide(model);

        }


    }
}

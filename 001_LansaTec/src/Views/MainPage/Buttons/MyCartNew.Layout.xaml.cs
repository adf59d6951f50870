/*
 * Builds the whole cart page in code and makes it the page's content. The header holds a back
 * button, a translated title and a cart icon with a hidden counter badge. Below it, inside a
 * scroll view, come a comments popup, order details, two alternating panels for an empty or filled
 * cart, a category strip and a hidden suggestions list. Most views bind to the cart view model set
 * as the page's BindingContext. The category strip instead binds to a separate view model stored
 * in the page resources. Fields such as name, Total, Counter, GridCart and GridEmptyCart are kept
 * so other members of the partial class can fill or toggle them after layout.
 */
using System;
using LansaTec.Customviews;
using LansaTec.Extensions.Markup;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        private void BuildPage()
        {
            // Assigned to a field rather than a local so other members of the partial class can
            // reach the same instance that becomes the BindingContext.
            cartViewModel = new CArtViewModel();
            DealsPageViewModel categoriesViewModel = new DealsPageViewModel();

            // ResourceDictionary.Add throws if the key already exists, so this method can only run
            // once per page instance. The key must be added before categoriesFrame reads
            // Resources["Categories"] further down, or that lookup would throw.
            Resources.Add("Categories", categoriesViewModel);
            BackgroundColor = Color.White;
            // Every binding below that has no BindingContext of its own, such as CartList and
            // SuggestItems, resolves against this view model through inheritance.
            BindingContext = cartViewModel;

            Grid rootGrid = new Grid();
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header bar
            Frame headerFrame = new Frame
            {
                BorderColor = Color.White,
                Padding = new Thickness(2)
            };
            Grid headerGrid = new Grid
            {
                BackgroundColor = Constants.Blue,
                HeightRequest = DeviceHelper.NavBarHeight
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // An Auto column for the back arrow, then the remaining width split 4:1. For example,
            // 250 units left after the arrow gives 200 to the title and 50 to the cart icon.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            backbutton = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(backbutton, 0);
            TapGestureRecognizer backTap = new TapGestureRecognizer();
            // Only the tap recognizer makes the arrow act as a button, because the Grid itself has
            // no click event.
            backTap.Tapped += Backpressed;
            backbutton.GestureRecognizers.Add(backTap);
            backbutton.Children.Add(new Image
            {
                Margin = new Thickness(10, 0, 20, 0),
                Source = "arrowwhite",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            headerGrid.Children.Add(backbutton);

            MyLabel titleLabel = new MyLabel
            {
                Text = (string)new TranslateExtension { Text = "Mycart" }.ProvideValue(null),
                Bold = true,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Constants.white
            };
            Grid.SetColumn(titleLabel, 1);
            headerGrid.Children.Add(titleLabel);

            Grid cartIconGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(cartIconGrid, 2);
            // The cart icon, badge image and Counter label share the grid's single cell. Later
            // children draw on top, so the count text sits over the badge, which sits over the
            // cart.
            cartIconGrid.Children.Add(new Image
            {
                Source = "cart",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            // The badge and its count start hidden and only appear once other code makes them
            // visible.
            imagecounter = new Image
            {
                Source = "countitem",
                IsVisible = false,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            cartIconGrid.Children.Add(imagecounter);
            Counter = new MyLabel
            {
                Bold = true,
                TextColor = Constants.Black,
                Text = "",
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            cartIconGrid.Children.Add(Counter);
            headerGrid.Children.Add(cartIconGrid);

            headerFrame.Content = headerGrid;
            rootGrid.Children.Add(headerFrame);

            // Page body
            ScrollView scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            Grid contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            // Three Auto rows for the details, the cart panel and the category strip, then a Star
            // row holding the suggestions at the bottom.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Comment popup
            popUpLayout = new SfPopupLayout { StaysOpen = false };
            // Tapping outside the popup closes it because StaysOpen is false. LoadCommentTemplate
            // is called each time the template creates its content.
            PopupView popupView = new PopupView
            {
                HeightRequest = 230,
                BackgroundColor = Constants.Blue,
                HeaderTitle = "Comments",
                ShowFooter = false,
                ContentTemplate = new DataTemplate(LoadCommentTemplate)
            };
            popUpLayout.PopupView = popupView;
            // The popup layout shares row 0 and column 0 with detailsGrid.
            contentGrid.Children.Add(popUpLayout);

            // Order details
            Grid detailsGrid = new Grid { Margin = new Thickness(5) };
            Grid.SetRow(detailsGrid, 0);
            // Nine Auto rows hold four title/value pairs (rows 0–7) followed by the separator in
            // row 8.
            for (int row = 0; row < 9; row++)
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            MyLabel nameTitle = new MyLabel
            {
                Text = "Name",
                TextColor = Constants.Blue,
                Bold = true
            };
            Grid.SetRow(nameTitle, 0);
            detailsGrid.Children.Add(nameTitle);

            // Left empty here; its text is filled through the field.
            name = new MyLabel
            {
                TextColor = Color.Black,
                Italic = true
            };
            Grid.SetRow(name, 1);
            detailsGrid.Children.Add(name);

            MyLabel tableNumberTitle = new MyLabel
            {
                Text = "Table number",
                Bold = true,
                TextColor = Constants.Blue
            };
            Grid.SetRow(tableNumberTitle, 2);
            detailsGrid.Children.Add(tableNumberTitle);

            tablenumber = new MyLabel
            {
                Italic = true,
                TextColor = Color.Black
            };
            Grid.SetRow(tablenumber, 3);
            detailsGrid.Children.Add(tablenumber);

            Customernamelablel = new MyLabel
            {
                Text = "Customer name / Number of people on table",
                Bold = true,
                TextColor = Constants.Blue
            };
            Grid.SetRow(Customernamelablel, 4);
            detailsGrid.Children.Add(Customernamelablel);

            Customernamedisplay = new MyLabel
            {
                Italic = true,
                TextColor = Color.Black
            };
            Grid.SetRow(Customernamedisplay, 5);
            tablename = new Span { TextColor = Color.Black };
            tablepeople = new Span { TextColor = Color.Black };
            // The fixed separator and unit spans sit between the two field spans. With tablename
            // "A" and tablepeople "4", the label reads "A  /  4 Person ".
            FormattedString customerText = new FormattedString();
            customerText.Spans.Add(tablename);
            customerText.Spans.Add(new Span { Text = "  /  ", TextColor = Color.Black });
            customerText.Spans.Add(tablepeople);
            customerText.Spans.Add(new Span { Text = " Person ", TextColor = Color.Black });
            Customernamedisplay.FormattedText = customerText;
            detailsGrid.Children.Add(Customernamedisplay);

            // The comments title and value both start hidden, so rows 6 and 7 take no height until
            // they are shown.
            Labelcomments = new MyLabel
            {
                Text = "Table Notes/Comments",
                IsVisible = false,
                Bold = true,
                TextColor = Constants.Blue
            };
            Grid.SetRow(Labelcomments, 6);
            detailsGrid.Children.Add(Labelcomments);

            tablecomments = new MyLabel
            {
                Italic = true,
                TextColor = Color.Black,
                IsVisible = false
            };
            Grid.SetRow(tablecomments, 7);
            detailsGrid.Children.Add(tablecomments);

            BoxView detailsSeparator = new BoxView
            {
                BackgroundColor = Constants.Black,
                HeightRequest = 1
            };
            Grid.SetRow(detailsSeparator, 8);
            detailsGrid.Children.Add(detailsSeparator);

            contentGrid.Children.Add(detailsGrid);

            // Empty cart
            GridEmptyCart = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            // The empty-cart panel and GridCart both go into row 1 and both start hidden, so
            // whichever one is made visible fills that row.
            Grid.SetRow(GridEmptyCart, 1);
            GridEmptyCart.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridEmptyCart.Children.Add(new MyLabel
            {
                Text = "Your cart is empty",
                TextColor = Color.Black,
                Bold = true,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            });
            Image emptyCartImage = new Image
            {
                Source = "Cartempty.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(emptyCartImage, 1);
            GridEmptyCart.Children.Add(emptyCartImage);
            contentGrid.Children.Add(GridEmptyCart);

            // Cart
            GridCart = new Frame
            {
                IsVisible = false,
                BackgroundColor = Color.White,
                HasShadow = true,
                CornerRadius = 10,
                Margin = new Thickness(10),
                Padding = new Thickness(0)
            };
            Grid.SetRow(GridCart, 1);

            Grid cartGrid = new Grid
            {
                IsVisible = true,
                BackgroundColor = Color.White,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            Grid.SetRow(cartGrid, 1);
            cartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cartGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // BindableLayout creates a child for every CartList item at once, with no
            // virtualization. That suits a page that already scrolls as a whole.
            StackList = new StackLayout { Margin = new Thickness(2, 0, 4, 0) };
            StackList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("CartList"));
            Grid.SetRow(StackList, 0);
            // LoadCartItemTemplate builds the view for each cart entry, bound to that entry.
            BindableLayout.SetItemTemplate(StackList, new DataTemplate(LoadCartItemTemplate));
            cartGrid.Children.Add(StackList);

            Grid totalsGrid = new Grid { Margin = new Thickness(20, 0, 20, 0) };
            Grid.SetRow(totalsGrid, 1);
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            totalsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            BoxView totalsSeparator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.Gray
            };
            // The separator spans both columns so it runs under the title and the amount alike.
            Grid.SetRow(totalsSeparator, 0);
            Grid.SetColumnSpan(totalsSeparator, 2);
            totalsGrid.Children.Add(totalsSeparator);

            MyLabel totalTitle = new MyLabel
            {
                Text = "Total",
                TextColor = Constants.Black,
                Bold = true,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 20
            };
            Grid.SetRow(totalTitle, 1);
            Grid.SetColumn(totalTitle, 0);
            totalsGrid.Children.Add(totalTitle);

            // The amount shares row 1 with the "Total" title and is pushed to the right edge by
            // End. Its text is set through the field.
            Total = new MyLabel
            {
                HorizontalOptions = LayoutOptions.End,
                Bold = true,
                FontSize = 20,
                TextColor = Color.Black
            };
            Grid.SetRow(Total, 1);
            Grid.SetColumn(Total, 1);
            totalsGrid.Children.Add(Total);

            // The order button spans both columns and is centered in row 2.
            checkoutbtn = new MyButton
            {
                Margin = new Thickness(0, 20, 0, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Order Now",
                Bold = true,
                BackgroundColor = Constants.Blue,
                FontSize = 15,
                IsEnabled = true,
                TextColor = Color.White,
                CornerRadius = 10
            };
            Grid.SetRow(checkoutbtn, 2);
            Grid.SetColumnSpan(checkoutbtn, 2);
            // Order runs whenever this button is clicked.
            checkoutbtn.Clicked += Order;
            totalsGrid.Children.Add(checkoutbtn);

            // This button shares row 2 with the order button, placed at the start of column 0.
            // Because it is added later, it draws on top where the two overlap.
            commentbtn = new MyButton
            {
                Margin = new Thickness(0, 20, 0, 10),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Text = "Comment",
                Bold = true,
                BackgroundColor = Constants.Blue,
                FontSize = 10,
                IsEnabled = true,
                TextColor = Color.White,
                CornerRadius = 10
            };
            Grid.SetRow(commentbtn, 2);
            Grid.SetColumn(commentbtn, 0);
            commentbtn.Clicked += Commentbtn_OnClicked;
            totalsGrid.Children.Add(commentbtn);

            cartGrid.Children.Add(totalsGrid);
            GridCart.Content = cartGrid;
            contentGrid.Children.Add(GridCart);

            // Categories
            Frame categoriesFrame = new Frame
            {
                BindingContext = Resources["Categories"],
                BackgroundColor = Constants.Blue
            };
            Grid.SetRow(categoriesFrame, 2);
            ListViewCategories = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
            ListViewCategories.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("all_item_categories"));
            // LoadCategoryTemplate builds the view for each category, bound to that category.
            BindableLayout.SetItemTemplate(ListViewCategories, new DataTemplate(LoadCategoryTemplate));
            categoriesFrame.Content = ListViewCategories;
            contentGrid.Children.Add(categoriesFrame);

            // Suggestions
            Grid suggestionsGrid = new Grid
            {
                IsVisible = false,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(suggestionsGrid, 3);
            suggestionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            suggestionsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            sugg = new MyLabel
            {
                TextColor = Constants.Black,
                Text = "Suggestions",
                Bold = true
            };
            Grid.SetRow(sugg, 0);
            suggestionsGrid.Children.Add(sugg);

            // A horizontal list with a fixed height of 120. Single selection with a transparent
            // selection color means a tap registers without any visible highlight.
            ListView = new SfListView
            {
                IsScrollingEnabled = true,
                IsScrollBarVisible = true,
                Orientation = Syncfusion.ListView.XForms.Orientation.Horizontal,
                IsVisible = true,
                SelectionBackgroundColor = Color.Transparent,
                HeightRequest = 120,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                ItemSpacing = new Thickness(5),
                BackgroundColor = Color.Transparent,
                AutoFitMode = Syncfusion.ListView.XForms.AutoFitMode.Height,
                ItemTemplate = new DataTemplate(LoadSuggestionTemplate)
            };
            Grid.SetRow(ListView, 1);
            // No BindingContext is set along this chain, so SuggestItems resolves against the cart
            // view model.
            ListView.SetBinding(SfListView.ItemsSourceProperty, new Binding("SuggestItems"));
            // Padding is set through the bindable property rather than a typed setter, clearing
            // any inherited inner spacing around the items.
            ListView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            suggestionsGrid.Children.Add(ListView);

            contentGrid.Children.Add(suggestionsGrid);

            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            // Content is assigned last, after every field above has been created. Event handlers
            // and later updates can then rely on the controls existing once the page is shown.
            Content = rootGrid;
        }
    }
}

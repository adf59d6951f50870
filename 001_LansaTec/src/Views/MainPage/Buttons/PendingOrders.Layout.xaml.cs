/*
 * Builds the pending-orders page in code: a blue nav bar with back arrow, title and cart icon with
 * a hidden count badge, a background image, and a row-1 area showing either a "no orders" label or
 * the orders panel. The panel's list binds to Lastorders and renders each entry via
 * LoadPendingOrderTemplate. Taps and clicks are wired to Backpressed, CartPressed, Tapifno_Tapped
 * and RequestBill.
 */
using System;
using System.ComponentModel;
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
        private SfPopupLayout popUpLayout;
        private Grid backbutton;
        private Grid Cardimage;
        private Image imagecounter;
        private MyLabel Counter;
        private Grid NavBack;
        private MyLabel info;
        private StackLayout StackList;
        private Frame infomessage;

        /// <summary>
        /// The view model is assigned before any SetBinding call, so the hasOrders, donthaveOrders
        /// and Lastorders bindings resolve against it.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            BindingContext = new PendingOrdersViewModel();

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Navigation bar
            var navBar = new Grid
            {
                BackgroundColor = Constants.Blue,
                HeightRequest = DeviceHelper.NavBarHeight
            };
            navBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            navBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            navBar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            popUpLayout = new SfPopupLayout
            {
                StaysOpen = false,
                PopupView = new PopupView
                {
                    HeightRequest = 230,
                    BackgroundColor = Constants.Blue,
                    HeaderTitle = "Comments",
                    ShowFooter = false,
                    ContentTemplate = CreateLabelTemplate()
                }
            };
            navBar.Children.Add(popUpLayout);

            backbutton = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(backbutton, 0);
            var backTap = new TapGestureRecognizer();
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
            navBar.Children.Add(backbutton);

            var titleLabel = new MyLabel
            {
                Text = "Open order",
                Bold = true,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            Grid.SetColumn(titleLabel, 1);
            navBar.Children.Add(titleLabel);

            Cardimage = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsEnabled = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(Cardimage, 2);
            var cartTap = new TapGestureRecognizer();
            cartTap.Tapped += CartPressed;
            Cardimage.GestureRecognizers.Add(cartTap);
            Cardimage.Children.Add(new Image
            {
                Source = "cart",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            imagecounter = new Image
            {
                Source = "countitem",
                IsVisible = false,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Cardimage.Children.Add(imagecounter);
            Counter = new MyLabel
            {
                Bold = true,
                TextColor = Constants.Black,
                Text = "",
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Cardimage.Children.Add(Counter);
            navBar.Children.Add(Cardimage);

            mainGrid.Children.Add(new Frame
            {
                Padding = new Thickness(2),
                Content = navBar
            });

            // Background
            var background = new MyImage
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "background2",
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(background, 1);
            mainGrid.Children.Add(background);

            // No orders message
            var noOrdersLabel = new MyLabel
            {
                BackgroundColor = Color.Transparent,
                Text = "There are no orders available",
                Bold = true,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Constants.Blue,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(noOrdersLabel, 1);
            noOrdersLabel.SetBinding(VisualElement.IsVisibleProperty, "donthaveOrders");
            mainGrid.Children.Add(noOrdersLabel);

            // Orders
            NavBack = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(NavBack, 1);
            NavBack.SetBinding(VisualElement.IsVisibleProperty, "hasOrders");
            NavBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            NavBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            NavBack.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            info = new MyLabel
            {
                Text = "Info",
                BackgroundColor = Color.Transparent,
                Italic = true,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Constants.Blue,
                Bold = true
            };
            var infoTap = new TapGestureRecognizer();
            infoTap.Tapped += Tapifno_Tapped;
            info.GestureRecognizers.Add(infoTap);
            NavBack.Children.Add(info);

            var requestBillButton = new MyButton
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Bold = true,
                TextColor = Constants.Blue,
                BackgroundColor = Color.White,
                Text = "Request Bill"
            };
            requestBillButton.Clicked += RequestBill;
            var requestBillFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.White,
                HasShadow = true,
                CornerRadius = 10,
                Padding = new Thickness(0),
                Content = requestBillButton
            };
            Grid.SetRow(requestBillFrame, 1);
            NavBack.Children.Add(requestBillFrame);

            StackList = new StackLayout
            {
                Margin = new Thickness(2, 0, 4, 0),
                BackgroundColor = Color.Transparent
            };
            StackList.SetBinding(BindableLayout.ItemsSourceProperty, "Lastorders");
            Grid.SetRow(StackList, 2);
            BindableLayout.SetItemTemplate(StackList, new DataTemplate(LoadPendingOrderTemplate));
            var ordersScroll = new ScrollView
            {
                Content = StackList
            };
            Grid.SetRow(ordersScroll, 2);
            NavBack.Children.Add(ordersScroll);

            // Colour legend
            var legend = new StackLayout();
            legend.Children.Add(CreateLegendItem(Color.White, "Item not added to cart"));
            legend.Children.Add(CreateLegendItem(Constants.Blue, "1 item added to cart"));
            legend.Children.Add(CreateLegendItem(Color.DarkBlue, "2 items added to cart"));
            legend.Children.Add(CreateLegendItem(Color.Purple, "3 items added to cart"));
            legend.Children.Add(CreateLegendItem(Color.DarkOrange, "4 or more items added to cart"));

            infomessage = new Frame
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#28282B"),
                Padding = new Thickness(2),
                CornerRadius = 10,
                IsVisible = false,
                Content = legend
            };
            Grid.SetRowSpan(infomessage, 3);
            NavBack.Children.Add(infomessage);

            mainGrid.Children.Add(NavBack);

            Content = mainGrid;
        }

        /// <summary>
        /// Returns one legend row: a 10x10 rounded swatch in the given colour beside white bold
        /// text, used for the five colour entries.
        /// </summary>
        private static StackLayout CreateLegendItem(Color color, string text)
        {
            var item = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            item.Children.Add(new MyFrame
            {
                BackgroundColor = color,
                BorderColor = Color.Black,
                CornerRadius = 10,
                HeightRequest = 10,
                WidthRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            item.Children.Add(new MyLabel
            {
                Bold = true,
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Text = text
            });
            return item;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

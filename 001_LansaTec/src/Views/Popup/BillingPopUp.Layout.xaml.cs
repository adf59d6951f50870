/*
 * Builds the billing popup's whole visual tree in code. A payment-method chooser and a payment
 * area share one grid inside a rounded frame, and the payment area starts hidden. Inside it sit a
 * cash panel, a card panel with tip controls and a result panel, and their buttons are wired to
 * handlers of this partial class. The tip controls read Settings.AllowTips only once, while the
 * tree is built.
 */
using LansaTec.Helpers;
using LansaTec.Customviews;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Popup
{
    public partial class BillingPopUp : Rg.Plugins.Popup.Pages.PopupPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Hides the inherited event, so OnPropertyChanged raises only this one.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private Grid GridMethod;
        private Grid GridPayment;
        private Grid GridPayCashMain;
        private Grid GridPayCash;
        private MyButton paymentCash;
        private MyButton CancelCash;
        private Grid GridFinishCash;
        private Frame ResponseFrameCash;
        private MyLabel ResponseLabelCash;
        private MyButton tryagainCash;
        private Grid GridPay;
        private MyButton T1;
        private MyButton T2;
        private MyButton T3;
        private MyButton T4;
        private MyEntry TipEntry;
        private MyLabel EmptyEntry;
        private Span Cost;
        private Span Tips;
        private Span Total;
        private MyButton payment;
        private MyButton Cancel;
        private Grid GridFinish;
        private Frame ResponseFrame;
        private MyLabel ResponseLabel;
        private MyButton tryagain;

        /// <summary>
        /// When called from a property, CallerMemberName supplies that property's name.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// In GridPayCashMain, the GridPayCash and GridFinishCash panels are both placed in row 1,
        /// so they overlap.
        /// </summary>
        private void InitializeComponent()
        {
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 0.2,
                ScaleOut = 0.2,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var darkGray = Color.FromRgb(40, 40, 43);

            // Payment method selection
            GridMethod = new Grid { Padding = new Thickness(10), RowSpacing = 4 };
            GridMethod.Children.Add(new MyLabel
            {
                IsVisible = true,
                Text = "Select the method of payment you want to proceed",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5),
                Bold = true,
                TextColor = Color.Black
            }, 0, 0);

            var cardButton = new MyButton
            {
                ImageSource = "pay",
                Text = "Card Payment",
                BackgroundColor = Constants.Blue,
                TextColor = Color.White,
                FontSize = 17,
                Bold = true
            };
            cardButton.Clicked += Card_Button;
            GridMethod.Children.Add(cardButton, 0, 1);

            var cashButton = new MyButton
            {
                ImageSource = "cash",
                Text = "Cash",
                BackgroundColor = Constants.Blue,
                TextColor = Color.White,
                FontSize = 17,
                Bold = true
            };
            cashButton.Clicked += Cash_Button;
            GridMethod.Children.Add(cashButton, 0, 2);

            var printBillButton = new MyButton
            {
                ImageSource = "print",
                Text = "Print Bill",
                BackgroundColor = darkGray,
                TextColor = Color.White,
                FontSize = 17,
                Bold = true
            };
            printBillButton.Clicked += print;
            GridMethod.Children.Add(printBillButton, 0, 3);

            // Payment area
            GridPayment = new Grid { IsVisible = false };
            for (int row = 0; row < 4; row++)
                GridPayment.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Cash payment
            GridPayCashMain = new Grid { Padding = new Thickness(10), RowSpacing = 4 };
            for (int row = 0; row < 4; row++)
                GridPayCashMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var printCashButton = new MyButton
            {
                Text = "Print",
                Bold = true,
                ImageSource = "print",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 17,
                BackgroundColor = Constants.Blue,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            printCashButton.Clicked += print;
            GridPayCashMain.Children.Add(printCashButton);

            GridPayCash = new Grid { VerticalOptions = LayoutOptions.Start };
            GridPayCash.Children.Add(new MyLabel
            {
                IsVisible = true,
                Text = "You selected payment method CASH please press Payed when you received and count the money ",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5),
                Bold = true,
                TextColor = Color.Black
            }, 0, 0);

            paymentCash = new MyButton
            {
                Text = "Payed",
                Bold = true,
                FontSize = 17,
                ImageSource = "cash",
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Constants.Blue,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            paymentCash.Clicked += CashPayment_Button;
            GridPayCash.Children.Add(paymentCash, 0, 1);

            CancelCash = new MyButton
            {
                Text = "Cancel",
                Bold = true,
                FontSize = 17,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Red,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            CancelCash.Clicked += Cancel_Clicked;
            GridPayCash.Children.Add(CancelCash, 0, 2);
            GridPayCashMain.Children.Add(GridPayCash, 0, 1);

            GridFinishCash = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10),
                RowSpacing = 4,
                IsVisible = false
            };
            ResponseLabelCash = new MyLabel
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            tryagainCash = new MyButton
            {
                Text = "Try again",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            tryagainCash.Clicked += TryAgainCash_Clicked;
            var responseCashStack = new StackLayout();
            responseCashStack.Children.Add(ResponseLabelCash);
            responseCashStack.Children.Add(tryagainCash);
            ResponseFrameCash = new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 10,
                HasShadow = true,
                Content = responseCashStack
            };
            GridFinishCash.Children.Add(ResponseFrameCash);
            GridPayCashMain.Children.Add(GridFinishCash, 0, 1);
            GridPayment.Children.Add(GridPayCashMain);

            // Card payment
            GridPay = new Grid { Padding = new Thickness(10), RowSpacing = 4 };
            for (int row = 0; row < 11; row++)
                GridPay.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var printPayButton = new MyButton
            {
                Text = "Print",
                Bold = true,
                Margin = new Thickness(10),
                FontSize = 17,
                ImageSource = "print",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Constants.Blue,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            printPayButton.Clicked += print;
            GridPay.Children.Add(printPayButton);

            GridPay.Children.Add(new MyLabel
            {
                IsVisible = Settings.AllowTips,
                Text = "Please select the amount of tips you wish to leave if not you may procced with the payment ",
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 15,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5),
                Bold = true,
                TextColor = Color.Black
            }, 0, 1);

            var tipGrid = new Grid
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = darkGray,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            tipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            tipGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            T1 = CreateTipButton();
            T1.Clicked += T1_Clicked;
            tipGrid.Children.Add(T1, 0, 0);

            T2 = CreateTipButton();
            T2.Clicked += T2_Clicked;
            tipGrid.Children.Add(T2, 1, 0);

            T3 = CreateTipButton();
            T3.Clicked += T3_Clicked;
            tipGrid.Children.Add(T3, 0, 1);

            T4 = CreateTipButton();
            T4.Clicked += T4_Clicked;
            tipGrid.Children.Add(T4, 1, 1);

            GridPay.Children.Add(new MyFrame
            {
                HasShadow = true,
                BackgroundColor = darkGray,
                CornerRadius = 10,
                IsVisible = Settings.AllowTips,
                Padding = new Thickness(5),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = tipGrid
            }, 0, 2);

            TipEntry = new MyEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 15,
                Keyboard = Keyboard.Telephone,
                WidthRequest = 100,
                TextColor = Color.Black
            };
            TipEntry.TextChanged += TipEntry_TextChanged;
            GridPay.Children.Add(new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                BorderColor = Constants.Blue,
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = Settings.AllowTips,
                Content = TipEntry
            }, 0, 3);

            EmptyEntry = new MyLabel
            {
                Text = "Tip field cannot be empty if you dont want to give tips put 0 value",
                FontSize = 15,
                IsVisible = false,
                TextColor = Color.Red,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start
            };
            GridPay.Children.Add(EmptyEntry, 0, 4);

            Cost = new Span { TextColor = Color.Black, FontSize = 15 };
            var costText = new FormattedString();
            costText.Spans.Add(new Span { Text = "Cost amount : ", FontSize = 15, TextColor = Color.DarkSlateGray });
            costText.Spans.Add(Cost);
            GridPay.Children.Add(new MyLabel
            {
                IsVisible = Settings.AllowTips,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FormattedText = costText
            }, 0, 5);

            Tips = new Span { TextColor = Color.Black, FontSize = 15 };
            var tipsText = new FormattedString();
            tipsText.Spans.Add(new Span { Text = "Tips : € ", FontSize = 15, TextColor = Color.DarkSlateGray });
            tipsText.Spans.Add(Tips);
            GridPay.Children.Add(new MyLabel
            {
                IsVisible = Settings.AllowTips,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FormattedText = tipsText
            }, 0, 6);

            Total = new Span { TextColor = Color.Black, FontSize = 15 };
            var totalText = new FormattedString();
            totalText.Spans.Add(new Span { Text = "Total amount : € ", FontSize = 15, TextColor = Color.DarkSlateGray });
            totalText.Spans.Add(Total);
            GridPay.Children.Add(new MyLabel
            {
                Bold = true,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                FormattedText = totalText
            }, 0, 7);

            payment = new MyButton
            {
                Text = "Payment",
                Bold = true,
                FontSize = 15,
                ImageSource = "pay",
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Constants.Blue,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            payment.Clicked += payment_Clicked;
            GridPay.Children.Add(payment, 0, 8);

            Cancel = new MyButton
            {
                Text = "Cancel",
                Bold = true,
                Margin = new Thickness(10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Red,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            Cancel.Clicked += Cancel_Clicked;
            GridPay.Children.Add(Cancel, 0, 9);
            GridPayment.Children.Add(GridPay);

            // Payment result
            GridFinish = new Grid
            {
                Padding = new Thickness(10),
                RowSpacing = 4,
                IsVisible = false
            };
            GridFinish.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridFinish.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var printFinishButton = new MyButton
            {
                Text = "Print",
                Bold = true,
                Margin = new Thickness(10),
                FontSize = 17,
                ImageSource = "print",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = Constants.Blue,
                TextColor = Constants.white,
                CornerRadius = 10
            };
            printFinishButton.Clicked += print;
            GridFinish.Children.Add(printFinishButton);

            ResponseLabel = new MyLabel
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            tryagain = new MyButton
            {
                Text = "Try again",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 17,
                CornerRadius = 10,
                TextColor = Constants.white,
                BackgroundColor = Constants.Blue
            };
            tryagain.Clicked += Confirm_Clicked;
            var responseStack = new StackLayout();
            responseStack.Children.Add(ResponseLabel);
            responseStack.Children.Add(tryagain);
            ResponseFrame = new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 10,
                HasShadow = true,
                Content = responseStack
            };
            GridFinish.Children.Add(ResponseFrame, 0, 1);
            GridPayment.Children.Add(GridFinish);

            var mainGrid = new Grid();
            mainGrid.Children.Add(GridMethod);
            mainGrid.Children.Add(GridPayment);

            Content = new Frame
            {
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                HasShadow = true,
                BackgroundColor = Color.White,
                Margin = new Thickness(5, 0, 5, 0),
                Content = mainGrid
            };
        }

        /// <summary>
        /// Gives all four tip buttons one shared style; no text is set here.
        /// </summary>
        private static MyButton CreateTipButton()
        {
            return new MyButton
            {
                TextColor = Constants.Black,
                FontSize = 15,
                BackgroundColor = Constants.white,
                BorderColor = Constants.Black,
                CornerRadius = 10,
                BorderWidth = 1
            };
        }
    }
}

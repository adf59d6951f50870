/*
 * Popup page where the user picks a whole-number quantity for the item named in the constructor,
 * starting from the quantity passed in. The quantity can be changed with the minus and plus
 * buttons, four preset buttons, or by typing. Confirm stores a valid quantity in static fields on
 * SettingsViewModel and closes the popup. Whenever the page disappears it broadcasts a "Quantity"
 * message from the App.
 */
#pragma warning disable CS0649
#pragma warning disable CS0169
using System;
using System.Linq;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

using Xamarin.Forms.Xaml;

namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectQuantityPoPup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SelectQuantityPoPup(string itemname,string itemcode,int quantity)
        {
            InitializeComponent();
            Item.Text = itemname;
            QuantityEntry.Text = Convert.ToString(quantity);
        }

        private void MyButton_Clicked(object sender, EventArgs e)
        {
        }

        private void Minus(object sender, EventArgs e)
        {   int qt=0;
            // Steps down only when the text parses as a whole number above 1, so this button never
            // takes the value below 1: "2" becomes "1", and "1" stays "1".
            if (!string.IsNullOrWhiteSpace(QuantityEntry.Text) && QuantityEntry.Text.Contains(Convert.ToChar(".")) != true && int.TryParse(QuantityEntry.Text, out qt) && qt>1)
            {
                qt = qt-1;
                QuantityEntry.Text = Convert.ToString(qt);
            }
        }

        private void Plus(object sender, EventArgs e)
        {
            int qt = 0;
            // Uses the same parse check as Minus but with no lower limit, so "0" becomes "1". Text
            // that is not a number is left unchanged.
            if (!string.IsNullOrWhiteSpace(QuantityEntry.Text) && QuantityEntry.Text.Contains(Convert.ToChar(".")) != true && int.TryParse(QuantityEntry.Text, out qt))
            {
                qt = qt+1;
                QuantityEntry.Text = Convert.ToString(qt);
            }
        }

        private async void Confirm_OnClicked(object sender, EventArgs e)
        {
            int qt = 0;
            // Invalid or below-1 text makes the tap do nothing and leaves the popup open. Both
            // static values are written before PopAsync, because closing the page runs
            // OnDisappearing, which sends the message.
            if (!string.IsNullOrWhiteSpace(QuantityEntry.Text) && QuantityEntry.Text.Contains(Convert.ToChar(".")) != true && int.TryParse(QuantityEntry.Text, out qt) && qt>=1)
            {
                SettingsViewModel.QuantityOfPopUp = qt;
                SettingsViewModel.CompletedOnPopup = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        private bool Changecolor()
        {
            D1.BackgroundColor = Constants.white;
            D2.BackgroundColor = Constants.white;
            D3.BackgroundColor = Constants.white;
            D4.BackgroundColor = Constants.white;
            // Returning false stops the timer, so each preset tap resets all four buttons to white
            // once, 0.9 seconds later.
            return false;
        }
        private void D1_Clicked(object sender, EventArgs e)
        {
            D1.BackgroundColor = Constants.Blue;
            // The preset text is copied unchecked; Confirm validates it later.
            QuantityEntry.Text = Settings.DefaultQ1;
            Device.StartTimer(TimeSpan.FromSeconds(0.9), Changecolor);
        }

        private void D2_Clicked(object sender, EventArgs e)
        {
            D2.BackgroundColor = Constants.Blue;
            QuantityEntry.Text =Settings.DefaultQ2;
            Device.StartTimer(TimeSpan.FromSeconds(0.9), Changecolor);
        }

        private void D3_Clicked(object sender, EventArgs e)
        {
            D3.BackgroundColor = Constants.Blue;
            QuantityEntry.Text = Settings.DefaultQ3;
            Device.StartTimer(TimeSpan.FromSeconds(0.9), Changecolor);
        }

        private void D4_Clicked(object sender, EventArgs e)
        {
            D4.BackgroundColor = Constants.Blue;
            QuantityEntry.Text = Settings.DefaultQ4;
            Device.StartTimer(TimeSpan.FromSeconds(0.9), Changecolor);
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Sent on every disappearance, including closes without Confirm. On this page only
            // Confirm sets CompletedOnPopup to true.
            MessagingCenter.Send((App)Application.Current, "Quantity");
        }
    }
}

using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.ListView.XForms.Control.Helpers;
using Syncfusion.ListView.XForms.Control;
using LansaTec.ViewModels;
using LansaTec.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.SfPopupLayout.XForms;
using Syncfusion.SfComboBox.XForms;
using ZXing;
using LansaTec.Helpers;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using DLToolkit.Forms.Controls;
using ZXing.Net.Mobile;
using LansaTec.Views.AddReservation;
using LansaTec.Views.LoginSignupForgotPass;
using Rg.Plugins.Popup.Services;
using LansaTec.Views.Popups;
using Microsoft.AppCenter.Crashes;
using static LansaTec.Helpers.QrTokenKey;
using LansaTec.Interfaces;
using Xamarin.Forms.Internals;
using Permission = Plugin.Permissions.Abstractions.Permission;
using LansaTec.Extensions.Markup;
using LansaTec.Customviews;
using Plugin.Settings;
using LansaTec.Views.MainPage;
using Xamarin.Essentials;
using LansaTec.Views.Staff.MainPage;

namespace LansaTec.Views.LoginSignupForgotPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactusPage : ContentPage
    {
        public ContactusPage()
        {
            // The XAML draws its own header with a back arrow, so the default bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            PageBack.IsMain = true;
            base.OnAppearing();
        }

        private void FacebookBtn(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs only if the location card, declared IsVisible="False", is made visible.
        /// </summary>
        private async void DirectionBtn(object sender, EventArgs e)
        {
            // Only non-iOS devices pass the placemark to Map.OpenAsync. iOS opens an Apple Maps
            // URL that searches by venue name, so the address fields are not used there.
            if (Device.RuntimePlatform != "iOS")
            {

                var placemark = new Placemark
                {
                    CountryName = "Cyprus",
                    AdminArea = "Harbour Road 12",
                    Thoroughfare = "Seaside 1000",
                    Locality = " Bayside",
                };
                var options = new MapLaunchOptions { Name = "Harbourview Diner" };

                await Map.OpenAsync(placemark, options);

            }
            else
            {
                Launcher.TryOpenAsync(new Uri("http://maps.apple.com/?q=Harbourview+Diner"));
            }
        }

        private void EmailBtn(object sender, EventArgs e)
        {

        }

        private void Phone(object sender, EventArgs e)
        {

        }
        private async void Backpressed(object sender, EventArgs e)
        {
            // "USERNAMENOTVALID" sends the user to the customer main page; any other value goes to
            // the staff main page. Both push a new page instead of popping back.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                await Navigation.PushAsync(new MainPage.MainPage());

            }
            else
            {
                await Navigation.PushAsync(new StaffMainPage());
              
            }
        }
    }
}

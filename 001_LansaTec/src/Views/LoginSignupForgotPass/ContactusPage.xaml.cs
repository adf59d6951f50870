/*
 * Contact page shown without a navigation bar that sets the shared PageBack.IsMain flag each time
 * it appears. The directions button opens a maps app through Xamarin.Essentials: Map.OpenAsync
 * with a placemark on non-iOS platforms, and a maps.apple.com query URI through Launcher on iOS.
 * The back button chooses its destination from the user type held in CountItemsSqlite.TypeofUser.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.ViewModels;
using ZXing;
using LansaTec.Helpers;
using LansaTec.Views.LoginSignupForgotPass;
using LansaTec.Interfaces;
using Xamarin.Forms.Internals;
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
            // The navigation bar is turned off before the XAML is loaded, so the page never shows
            // the default header or back arrow.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The static flag is set before base.OnAppearing runs, so it is already in place when
            // appearing handlers fire.
            PageBack.IsMain = true;
            base.OnAppearing();
        }

        private void FacebookBtn(object sender, EventArgs e)
        {

        }

        private async void DirectionBtn(object sender, EventArgs e)
        {
            // Any platform other than iOS, Android included, takes the Essentials placemark path.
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
            // The sentinel value "USERNAMENOTVALID" leads to the customer main page, and every
            // other value leads to the staff main page.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                // PushAsync puts a new page on top of the stack rather than popping back to an
                // earlier one.
                await Navigation.PushAsync(new MainPage.MainPage());

            }
            else
            {
                await Navigation.PushAsync(new StaffMainPage());
              
            }
        }
    }
}

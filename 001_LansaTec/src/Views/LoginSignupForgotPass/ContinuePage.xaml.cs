/*
 * Shows a full-screen page whose Continue button opens a login popup, passing on the origin string
 * given to the constructor. The button is disabled on tap and re-enabled when the page appears or
 * the app sends OnLogin.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.LoginSignupForgotPass
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContinuePage : ContentPage
    {
        private string fromwhere = string.Empty;

        public ContinuePage(string where)
        {
            InitializeComponent();
            fromwhere = where;
            MessagingCenter.Subscribe<App>(Application.Current, "OnLogin", (sender) => button.IsEnabled = true);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            LansaTec.ViewModels.SettingsViewModel.UsesCategories = false;
            LansaTec.ViewModels.SettingsViewModel.UsesAttributes = false;
            button.IsEnabled = true;
        }

        async void Continue(System.Object sender, System.EventArgs e)
        {
            // Disabled before the await so a second tap cannot push a second popup.
            button.IsEnabled = false;
            await PopupNavigation.PushAsync(new LoginPopupPage(fromwhere));

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page cannot be left this
            // way.
            return true;
        }
    }
}

/*
 * Shows a profile screen without a navigation bar and re-initializes its view model each time it
 * appears. Its back handler pushes either the general main page or the staff main page, depending
 * on the stored user type.
 */
using LansaTec.ViewModels;
using Xamarin.Forms;
using LansaTec.Views.Staff.MainPage;
using System;

namespace LansaTec.Views.LoginSignupForgotPass
{
    public partial class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();         
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.Init();
        }

        async void OnEditClick(object sender, EventArgs e)
        {
        }

        async void Backpressed(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive, so only this value leads to the general
            // main page.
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

/*
 * A page without a navigation bar that sets the back direction to "out" when created. Its button
 * handler and the hardware back button both push a home page picked by the stored user type:
 * MainPage when that type equals "USERNAMENOTVALID", StaffMainPage otherwise.
 */
using LansaTec.Helpers;
using LansaTec.Views.Staff.MainPage;
using LansaTec.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Suggestion : ContentPage
    {
        public Suggestion()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Assigned through the type name, so the value outlives this page.
            CountItemsSqlite.BackDirection = "out";

        }

        /// <summary>
        /// Pushes rather than pops, so the home page lands on top of this page in the stack.
        /// </summary>
        async void BackToMain(object sender, EventArgs e)
        {
            // TypeofUser must be non-null here, and the match is case-sensitive.
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                await Navigation.PushAsync(new MainPage());
            }
            else
            {
                await Navigation.PushAsync(new StaffMainPage());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            back();
            // The press is consumed, so the default back handling does not pop a page while back()
            // pushes the home page.
            return true;
        }
        /// <summary>
        /// Async void, so OnBackButtonPressed returns true before this push completes.
        /// </summary>
        public async void back()
        {
            if (CountItemsSqlite.TypeofUser.Equals("USERNAMENOTVALID"))
            {
                await Navigation.PushAsync(new MainPage());
            }
            else
            {
                await Navigation.PushAsync(new StaffMainPage());
            }
        }

    }
}

/*
 * Customer hub page that greets the logged-in customer, scans a table code with the camera and
 * then unlocks ordering, pending orders, last orders and the cart. The table number lives in the
 * static CountItemsSqlite.Barcode, so it survives navigation, and OnAppearing uses it to restore
 * the unlocked state each time the page shows. Category selection and saved items are reset on
 * every appearance. The order, pending, last-orders and cart handlers disable their control before
 * pushing a page, and OnAppearing turns those controls back on when the page returns. The scan
 * callback hands its UI updates to the main thread.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using LansaTec.Views.Staff.MainPage;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Net.Mobile.Forms;
using LansaTec.Classes.Static;

namespace LansaTec.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        DataTemplate templateView;
        MyLabel popupContent;
        ZXingScannerPage scanPage;
        
        public MainPage()
        {
            
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            
        }
        protected override void OnAppearing()
        {
            Username.Text = LogInManager.Customer.FullName;
            // As on the staff hub, Order starts from no category selection and no saved items.
            CountItemsSqlite.subcategoriesRefreshed = new List<Classes.ApiClasses.List_Item_Categories>();
            CountItemsSqlite.subategoriesselected = new List<string>();
            CountItemsSqlite.savedItems = new List<Classes.ApiClasses.Item>();
            // With no saved table number the three bottom frames stay disabled. Otherwise the
            // number from an earlier scan is put back in the label and the frames, number box and
            // Order button are shown again, so coming back to the page keeps the table.
            if (string.IsNullOrEmpty(CountItemsSqlite.Barcode))
            {
                framelastorders.IsEnabled =false;
                framemycart.IsEnabled = false;
                framepending.IsEnabled = false;
            }
            else
            {
                framelastorders.IsEnabled = true;
                NumberofTable.Text = CountItemsSqlite.Barcode;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
              
                framelastorders.IsEnabled = true;
              
                
                FrameofNumber.IsVisible = true;
                framelastorders.BackgroundColor = Constants.Blue;
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;
                Orderbtn.IsVisible = true;
            }
            // Order_Button disables this button before pushing Categories, so it has to be turned
            // back on at every appearance or it would stay inactive after the user returns.
            Orderbtn.IsEnabled = true;
            base.OnAppearing();
        }
        
   
        async void ScanTAble_Button(object sender, EventArgs e)
        {
            // The permission flow only runs when camera access is not yet granted, and the
            // explanation alert appears only when the platform asks for a rationale.
            if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera) != PermissionStatus.Granted)
            {
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                {
                    await DisplayAlert("Camera Permission", "Allow the app to access your camera for barcode scan", "OK");
                }
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);

                var status = results[Permission.Camera];
            }

            // A new scanner page is built on each tap, so the result handler below is attached to
            // that instance alone.
            scanPage = new ZXingScannerPage();

            scanPage.OnScanResult += (result) =>
            {
                // Scanning stops on the first result, so later frames do not raise further results
                // while the page is being popped.
                scanPage.IsScanning = false;


                // Setting the label text can change its size, which raises
                // NumberofTable_OnSizeChanged; that handler also enables the bottom frames.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.PopAsync();
                    NumberofTable.Text = result.Text;
                    CountItemsSqlite.Barcode = result.Text;
                    FrameofNumber.IsVisible = true;
                    Orderbtn.IsVisible = true;
                });
            };
            await Navigation.PushAsync(scanPage);
        }

        async void Order_Button(object sender, EventArgs e)
        {
            // Disabling the button first keeps a quick double tap from pushing Categories twice.
            Orderbtn.IsEnabled = false;
            await Navigation.PushAsync(new Categories(false));
        }

        async void Pending_Button(object sender, EventArgs e)
        {
            // The frame stays disabled until OnAppearing runs again, which re-enables it only when
            // a table number is saved.
            framepending.IsEnabled = false;
            await Navigation.PushAsync(new Buttons.PendingOrders());
        }
        async void LastOrders_Button(object sender, EventArgs e)
        
        {
            framelastorders.IsEnabled = false;
            await Navigation.PushAsync(new Buttons.LastOrders());

        }
        async void MyCart_Button(object sender, EventArgs e)
        {
            
            framemycart.IsEnabled = false;
                // These static values record that the cart was opened from this hub, using the
                // strings "out" and "main" as they stand.
                CountItemsSqlite.BackDirection = "out";
                CountItemsSqlite.Page = "main";
                await Navigation.PushAsync(new Buttons.MyCartNew("main"));
            
        }
        /// <summary>
        /// The table number is saved to CountItemsSqlite.Barcode here and in the scan callback, as
        /// a number of the same size does not change the label's size. This runs when the label
        /// changes size, such as when a scanned number is first shown, and is what enables the
        /// three bottom buttons.
        /// </summary>
        private void NumberofTable_OnSizeChanged(object sender, EventArgs e)
        {
            // An empty label leaves the frames and the saved number unchanged.
            if (!string.IsNullOrEmpty(NumberofTable.Text))
            {

                
                framelastorders.BackgroundColor = Constants.Blue;
                framemycart.BackgroundColor = Constants.Blue;
                framepending.BackgroundColor = Constants.Blue;
                framelastorders.IsEnabled = true;
                framemycart.IsEnabled = true;
                framepending.IsEnabled = true;
                framelastorders.IsEnabled = true;
                CountItemsSqlite.Barcode = NumberofTable.Text;
                Orderbtn.IsVisible = true;
            }
        }

        /// <summary>
        /// disable back button on Android
        /// </summary>

        protected override bool OnBackButtonPressed()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                // Returning true marks the press as handled, so Android's back button does not
                // leave this page; other platforms get the default handling.
                return true;
            }
            else

            {
                return base.OnBackButtonPressed();

            }
        }
      async void Settings(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new SettingsPage());
        }
        void Menu(System.Object sender, System.EventArgs e)
        {
            // Opening the popup shows the menu that leads to the profile, contact and logout
            // handlers below.
            popUpLayout.IsOpen = true;
            
        }
        async void Profile(System.Object sender, System.EventArgs e)
        {
          
           await Navigation.PushAsync(new LansaTec.Views.LoginSignupForgotPass.ProfilePage()); ;
        }
        async void Contactus(System.Object sender, System.EventArgs e)
        {
            await Navigation.PushAsync(new LansaTec.Views.LoginSignupForgotPass.ContactusPage()) ;
        }
        async void Logout(System.Object sender, System.EventArgs e)
        {
            // Logout pushes ContinuePage with the argument "2" on top of the navigation stack
            // instead of popping back.
            await Navigation.PushAsync(new LoginSignupForgotPass.ContinuePage("2"));
        }
    }
}

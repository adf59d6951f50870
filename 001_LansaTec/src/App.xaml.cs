/*
 * Sets up the Xamarin.Forms application: it stores a default API base address when none is saved,
 * registers the Syncfusion license, starts App Center analytics and crash reporting, then loads
 * the XAML and opens a ContinuePage inside a NavigationPage. On Android, the start, sleep and
 * resume events each call Remove on the platform's IButtons service.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using LansaTec.Views.LoginSignupForgotPass;
using LansaTec.Helpers;
using LansaTec.Interface;
using Newtonsoft.Json;

namespace LansaTec
{
    public partial class App : Xamarin.Forms.Application
    {
        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }
        public static string forpayment;
        public static string FilePath;
        public App(string filePath)
        {
            // Only a null or empty setting is replaced, so an address saved earlier is kept.
            if (string.IsNullOrEmpty(Settings.Api))
            {
                Settings.Api = "https://api.waiterservice.example/";
            }
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("<SYNCFUSION_LICENSE_KEY>");
            AppCenter.Start("android=<APPCENTER_ANDROID_SECRET>;ios=<APPCENTER_IOS_SECRET>",
                  typeof(Analytics), typeof(Crashes));
            InitializeComponent();
            DeviceHelper.Init();
            Images();
            // Because FilePath is static, other code reads the host-supplied path through
            // App.FilePath.
            FilePath = filePath; 
            // Wrapping ContinuePage in a NavigationPage lets it push further pages.
            MainPage = new NavigationPage(new ContinuePage("1"));
        }


        public async void Images()
        {

        }

        protected override void OnStart()
        {
            // IButtons is looked up only on Android, so other platforms need no implementation.
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                DependencyService.Get<IButtons>().Remove();
            }
        }

        protected override void OnSleep()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                DependencyService.Get<IButtons>().Remove();
            }
        }

        protected override void OnResume()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                DependencyService.Get<IButtons>().Remove();
            }
        }
    }
}

using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Dorberio.Droid;
using LansaTec;
using LansaTec.Droid;
using LansaTec.Interface;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

// The head's Switch renderer (green thumb when on, grey when off) for every Forms Switch.
[assembly: ExportRenderer(typeof(Xamarin.Forms.Switch), typeof(GarlaLio.Droid.MyRenderer))]

namespace GarlaLio.Droid
{
    /// <summary>
    /// The app's launcher: starts Xamarin.Forms, registers the head's platform services and shows
    /// the shared App. Single-task, so the card terminal's answer (mycallbackscheme://result?...)
    /// comes back to this running activity through OnNewIntent.
    /// </summary>
    [Activity(Name = "garlalio.droid.MainActivity", Label = "GarlaLio", MainLauncher = true, LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
        DataScheme = "mycallbackscheme", DataHost = "result")]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>The running activity: the card-terminal bridge starts from it, and immersive mode sets its window.</summary>
        public static MainActivity mainforpayment;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            mainforpayment = this;
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Forms.Init(this, savedInstanceState);

            IInitialize initializer = new Initializer();
            initializer.InitDevice();
            DependencyService.Register<LansaTec.Interface.ToastMessage.Toast, Initializer.Toast_Android>();
            DependencyService.Register<IButtons, Initializer.AndroidButtons>();
            DependencyService.Register<IRaiseImage, Initializer.AndroidRaiseImage>();
            DependencyService.Register<ISave, Initializer.SaveAndroid>();
            DependencyService.Register<IDownloadService, Initializer.DownloadService>();
            DependencyService.Register<IMediaService, Initializer.MediaService>();
            DependencyService.Register<ICAllingWalletApp, Initializer.AndroidWalletApp>();

            // Device-independent units, read by the pages as they are built.
            var metrics = Resources.DisplayMetrics;
            App.ScreenWidth = (int)(metrics.WidthPixels / metrics.Density);
            App.ScreenHeight = (int)(metrics.HeightPixels / metrics.Density);

            var database = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "local.db3");
            LoadApplication(new App(database));
        }

        /// <summary>The card terminal's answer: the whole callback, decoded, goes to BillingPopUp ("Approved" means paid).</summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent?.Data?.Scheme != "mycallbackscheme") return;
            var reply = System.Uri.UnescapeDataString(intent.DataString);
            App.forpayment = reply;
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "ISENGINEON", reply);
        }

        /// <summary>Hides the status and navigation bars of the running activity; false when none runs.</summary>
        public static bool EnableImmersiveMode()
        {
            if (mainforpayment == null) return false;
            mainforpayment.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky
                | SystemUiFlags.HideNavigation | SystemUiFlags.Fullscreen | SystemUiFlags.LayoutStable
                | SystemUiFlags.LayoutHideNavigation | SystemUiFlags.LayoutFullscreen);
            return true;
        }
    }
}

/*
 * Supplies layout sizes scaled to the screen, builds image URLs, sets up localization and keeps an
 * internet-availability flag. Each size property is recomputed on every read from App.ScreenHeight
 * or App.ScreenWidth, so it follows whatever those hold at that moment. Init has to run before
 * ResourceManager or HasInternetConnection are relied on. It sets up localization first, then
 * reads the current network state and subscribes to connectivity changes, and that handler keeps
 * HasInternetConnection current from then on.
 */
using Xamarin.Forms;
using System.Resources;
using Xamarin.Essentials;
using LansaTec.Interface;
using System.Globalization;
using System.Reflection;

namespace LansaTec.Helpers
{
    static class DeviceHelper
    {
        public static bool IsAndroid { get; private set; }
        public static bool IsiOS { get; private set; }
        /// <summary>
        /// Each of these sizes is a fixed fraction of screen height. For example, a height of 800
        /// gives 240 here, 44.4 for TopSpace, 96 for NavBarHeight and 400 for SizeofListItems.
        /// </summary>
        public static double SelectionPhoto
        {
            get
            {
                return App.ScreenHeight * 0.3;
            }
        }

        public static double TopSpace
        {
            get
            {
                return App.ScreenHeight / 18.0;
            }
        }

        public static double SuggestionSize
        {
            get
            {
                return App.ScreenHeight * 0.2;
            }
        }

        public static double Navigation
        {
            get
            {
                return App.ScreenHeight * 0.2;
            }
        }

        public static double NavBarHeight
        {
            get
            {
                return App.ScreenHeight * 0.12;
            }
        }

        public static double ProgressBarSize
        {
            get
            {
                return App.ScreenHeight * 0.1;
            }
        }
        public static double ProgressBarLocationSize
        {
            get
            {
                return App.ScreenHeight * 0.08;
            }
        }
        public static double Categories
        {
            get
            {
                return App.ScreenHeight * 0.06;
            }
        }
        public static double SizeofListItems
        {
            get
            {
                return App.ScreenHeight / 2.0;
            }
        }
        public static double SizeofListCategor
        {
            get
            {
                return App.ScreenHeight / 3.0;
            }
        }
        public static double CommentsSize
        {
            get
            {
                return App.ScreenHeight * 0.15;
            }
        }

        /// <summary>
        /// The QR side is 70% of screen width, so a 400-wide screen gives a 280 square.
        /// </summary>
        public static double QrWidthAndHeight
        {
            get
            {
                return App.ScreenWidth * 0.7;
            }
        }


        public static ResourceManager ResourceManager { get; private set; }

        public static bool HasInternetConnection { get; private set; }


        /// <summary>
        /// Joins Settings.ImagesUrl, a slash, the code and ".jpg", so code "A1" gives
        /// "&lt;ImagesUrl&gt;/A1.jpg". ImageHelper.GetSettingsFromApi fills Settings.ImagesUrl, and
        /// before that the URL uses whatever Settings already holds.
        /// </summary>
        public static string ConstructImageUrl(string code)
        {
            return Settings.ImagesUrl + "/" + code + ".jpg";
        }

        public static string ConstructImageCategoryUrl(string code)
        {
            return Settings.ImagesCategoryUrl + "/" + code + ".jpg";
        }
        static void InitInternetConnectionListener()
        {
            // The current state is read before subscribing, so the flag is right before the first
            // change event. Only full Internet access counts as true.
            HasInternetConnection = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Current_ConnectivityChanged;
        }

        public static void Init()
        {
            InitLocalization();
            InitInternetConnectionListener();
        }

        static void Current_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            HasInternetConnection = e.NetworkAccess == NetworkAccess.Internet;

        }

        static void InitLocalization()
        {
            // The culture is pushed to AppStrings and to the platform only when one of the
            // platform flags is true. The ResourceManager below is created either way.
            if (IsAndroid || IsiOS)
            {
                CultureInfo ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                Resources.AppStrings.Culture = ci;
                DependencyService.Get<ILocalize>().SetLocale(ci);
            }

            // Looks up the "LansaTec.Resources.AppStrings" resources in the assembly that holds
            // DeviceHelper.
            ResourceManager = new ResourceManager("LansaTec.Resources.AppStrings", typeof(DeviceHelper).GetTypeInfo().Assembly);
        }
    }
}

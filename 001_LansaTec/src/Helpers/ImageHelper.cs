/*
 * Loads the image locations from the API settings and caches the logo image for the app.
 * GetSettingsFromApi has to run before image URLs are built, because
 * DeviceHelper.ConstructImageUrl reads the Settings values it sets.
 */
using System;
using System.Threading.Tasks;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Customviews;
using Xamarin.Forms;

namespace LansaTec.Helpers
{
    public static class ImageHelper
    {
     
        internal static MyImage Logoimage { get; set; }

        internal static ImageSource logo { get; set; }

        internal static async Task<SettingsResponse> GetSettingsFromApi()
        {
            var settings = await UserTools.GetSettings();

            // When the response has no Settings object, the image URLs keep their old values, and
            // the response is still returned.
            if (settings.Settings != null)
            {
                Settings.ImagesUrl = settings.Settings.ImageItemLocation;
                Settings.ImagesCategoryUrl = settings.Settings.image_item_category_location;
            }
            return settings;
        }
        public static async Task GetLogo()
        {
            // Has no await, so the whole logo load, including any download fallback, runs before
            // the returned task completes.
            Logoimage = HelperFuction.ImgLogo();


            logo = Logoimage.Source;
        }

        
    }
    
}

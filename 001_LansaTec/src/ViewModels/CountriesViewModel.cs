using System.Net.Http;
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Xamarin.Essentials;
using Syncfusion.SfListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Helpers;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfComboBox.XForms;
using Message = LansaTec.Classes.ApiClasses.Message;
using LansaTec.SQLite;
using LansaTec.Classes.Static;
using static LansaTec.FoodDetail;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms.Internals;
using System.Security.Cryptography;
using Essentials;
using Syncfusion.SfPopupLayout.XForms;

namespace LansaTec.ViewModels
{
   /// <summary>
   /// Has no members beyond an empty constructor, so creating one does no network, database or UI
   /// work.
   /// </summary>
   public class CountriesViewModel
    {
        public CountriesViewModel()
        {

        }
    }
}

using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Json.Classes;
using LansaTec.SQLite;
using FFImageLoading;
using Json.Entities;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfListView.XForms;
using Syncfusion.SfPopupLayout.XForms;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Message = LansaTec.Classes.ApiClasses.Message;

namespace LansaTec.ViewModels
{
    /// <summary>
    /// Station list holder for the login screen.
    /// </summary>
    class LoginViewModel : NavPageBaseViewModel
    {
        private List<tStoreCode> _stores;
        public List<tStoreCode> Stores
        {
            get => _stores;
            set
            {
                // Lists compare by reference, so assigning the same instance raises no change
                // notification.
                if (Equals(Stores, value))
                    return;

                _stores = value;
                OnPropertyChanged(nameof(Stores));
            }
        }
        /// <summary>
        /// Separate static copy; setting Stores does not update it.
        /// </summary>
        public static List<tStoreCode> StaticStores { get; set; }
       
        public LoginViewModel() : base("Stations")
        {
           
        }

    }
}

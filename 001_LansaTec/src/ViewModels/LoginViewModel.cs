/*
 * Holds the store list for the login screen. Stores raises a change notification only when it is
 * given a different list, while StaticStores is a static list that raises none.
 */
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Json.Classes;
using LansaTec.SQLite;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    class LoginViewModel : NavPageBaseViewModel
    {
        private List<tStoreCode> _stores;
        public List<tStoreCode> Stores
        {
            get => _stores;
            set
            {
                // Lists compare by reference here, so reassigning the same list after editing it
                // raises no notification.
                if (Equals(Stores, value))
                    return;

                _stores = value;
                OnPropertyChanged(nameof(Stores));
            }
        }
        public static List<tStoreCode> StaticStores { get; set; }
       
        public LoginViewModel() : base("Stations")
        {
           
        }

    }
}

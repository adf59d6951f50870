/*
 * Declares an empty public view model; creating it runs a constructor that does nothing.
 */
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using LansaTec.Helpers;
using LansaTec.Json.Classes;
using LansaTec.SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.ViewModels
{
   public class MainPageViewmodel
    {
        public MainPageViewmodel()
        {

        }
    }
}

/*
 * Declares a public view model whose only member is an empty parameterless constructor, so
 * creating one has no effect and it exposes nothing for binding.
 */
using System.Net.Http;
using LansaTec.Classes;
using LansaTec.Classes.ApiClasses;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Helpers;
using LansaTec.SQLite;
using LansaTec.Classes.Static;
using Xamarin.Forms.Internals;
using System.Security.Cryptography;

namespace LansaTec.ViewModels
{
   public class CountriesViewModel
    {
        public CountriesViewModel()
        {

        }
    }
}

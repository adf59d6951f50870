using LansaTec.Helpers;
using LansaTec.ViewModels;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
    }
}

using LansaTec.Helpers;
using LansaTec.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
    }
}

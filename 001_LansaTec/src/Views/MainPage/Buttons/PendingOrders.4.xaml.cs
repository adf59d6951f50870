using System.Windows;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
    }
}

using System.Windows;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
    }
}

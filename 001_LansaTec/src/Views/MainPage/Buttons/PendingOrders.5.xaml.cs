using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
    }
}

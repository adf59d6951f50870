using LansaTec.Base;
using LansaTec.Class;
using LansaTec.Controllers;
using LansaTec.Enums;
using LansaTec.Popups;
using LansaTec.Pages;
using LansaTec.Models;
using Syncfusion.SfListView.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.Windows;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using LansaTec.Models.DataBase;

namespace LansaTec.Views.MainPage.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
    }
}

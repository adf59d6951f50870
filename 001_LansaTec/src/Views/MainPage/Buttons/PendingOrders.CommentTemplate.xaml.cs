/*
 * Supplies the PendingOrders page with a template for blank black 12-point labels, flagged bold
 * and italic.
 */
using System.ComponentModel;
using LansaTec.Customviews;
using Xamarin.Forms;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
        private static DataTemplate CreateLabelTemplate()
        {
            // The lambda runs on each instantiation, so every use gets a new label.
            return new DataTemplate(() => new MyLabel
            {
                Text = "",
                TextColor = Color.Black,
                FontSize = 12,
                Italic = true,
                Bold = true
            });
        }
    }
}

/*
 * Builds the Categories page, loading its XAML layout when the page is constructed.
 */
using LansaTec.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {

        
        public Categories()
        {
            // Named XAML controls stay null until this call loads the layout.
            InitializeComponent();
        }
    }
}

/*
 * Constructs the cart page by loading its XAML markup, then calling BuildPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
	public partial class MyCartNew : ContentPage
	{
		public MyCartNew ()
		{
			InitializeComponent ();
			BuildPage ();
		}
	}
}

/*
 * Popup page with an activity indicator and a label. The constructors set the label's visibility
 * and text, and InitProgressLabel can change both later.
 */
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms.Xaml;

using LansaTec.Helpers;

namespace LansaTec
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProgressBar : PopupPage
	{
		public ProgressBar (bool showLabel)
		{
			this.InitializeComponent ();

            if (DeviceHelper.IsiOS)
            {
                (Indicator).Scale = 2;
            }

            LblIndicator.IsVisible = showLabel;
        }

        public ProgressBar(bool showLabel, string text) : this(showLabel)
        {
            LblIndicator.Text = text;
        }

        public void InitProgressLabel(bool showLabel, string text, bool notcolor)
        {
            LblIndicator.IsVisible = showLabel;
            LblIndicator.Text = text;

            // Passing false leaves the label's current color as it is; nothing here resets it.
            if (notcolor)
            {
                LblIndicator.TextColor = Constants.Blue;
            }
        }
    }
}

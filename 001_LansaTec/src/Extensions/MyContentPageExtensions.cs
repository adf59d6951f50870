using System.Linq;
using System.Threading.Tasks;
using LansaTec.Resources;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LansaTec.Extensions
{
    /// <summary>
    /// The busy popup and the alerts that every page shows.
    /// </summary>
    public static class MyContentPageExtensions
    {
        /// <summary>
        /// Shows the busy popup, with the text under the spinner when one is given, or closes it.
        /// A popup that is already shown takes the new text instead of a second popup.
        /// </summary>
        public static async Task ShowProgressBar(this Page page, bool show, bool isTransparent = true, string text = null, bool notcolor = false)
        {
            var shown = PopupNavigation.Instance.PopupStack.OfType<ProgressBar>().FirstOrDefault();
            if (!show)
            {
                if (shown != null)
                    await PopupNavigation.Instance.RemovePageAsync(shown);
                return;
            }

            var showLabel = !string.IsNullOrEmpty(text);
            if (shown != null)
            {
                shown.InitProgressLabel(showLabel, text, notcolor);
                return;
            }

            var progressBar = showLabel ? new ProgressBar(true, text) : new ProgressBar(false);
            if (!isTransparent)
                progressBar.BackgroundColor = Color.FromRgba(0, 0, 0, 0.6);
            await PopupNavigation.Instance.PushAsync(progressBar);
        }

        /// <summary>
        /// Shows a message with its title and an OK button.
        /// </summary>
        public static Task ShowErrorMessage(this Page page, string message, string title)
        {
            return page.DisplayAlert(title, message, AppStrings.OK);
        }

        /// <summary>
        /// Asks a question; true when the accept button was chosen.
        /// </summary>
        public static Task<bool> ShowAlertWithResponse(this Page page, string title, string message, string accept, string cancel)
        {
            return page.DisplayAlert(title, message, accept, cancel);
        }
    }
}

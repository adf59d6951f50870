/*
 * Edits a comment in a popup whose text lives in static members of CountItemsSqlite. Add commits
 * it, Cancel keeps it as a draft, and both close the popup, whose disappearance sends a "Comment"
 * message so subscribers can reread that state.
 */
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommnetsPopUp 
    {
            
        private string total = string.Empty;
        public CommnetsPopUp(string Total)
        {
            InitializeComponent();
            // A committed comment wins over a draft; with neither, the editor keeps its XAML text.
            if (CountItemsSqlite.hascomments)
            {
                EditorComment.Text = CountItemsSqlite.TableComments;
            }
            else if (!string.IsNullOrEmpty(CountItemsSqlite.TempComments))
            {
                EditorComment.Text = CountItemsSqlite.TempComments;
            }
                       
            total = Total;


        }
        private async void Add_OnClicked(object sender, EventArgs e)
        {
            CountItemsSqlite.TableComments = EditorComment.Text;
            // Null or empty text counts as no comment, so Add on a cleared editor drops the flag.
            if (string.IsNullOrEmpty(CountItemsSqlite.TableComments))
            {
                CountItemsSqlite.hascomments = false;
            }
            else
            {
                CountItemsSqlite.hascomments = true;
            }
                       
            await PopupNavigation.Instance.PopAsync();
        }
        private async void Cancel_OnClicked(object sender, EventArgs e)
        {
            CountItemsSqlite.TempComments = EditorComment.Text;
            // TableComments is left as is, but with the flag cleared the next open prefers the
            // draft.
            CountItemsSqlite.hascomments = false;
            await PopupNavigation.Instance.PopAsync();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send((App)App.Current, "Comment");
        }
    }

     
}

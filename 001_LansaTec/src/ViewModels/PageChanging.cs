/*
 * Exposes a page title and a back-button flag read from static fields, so all instances share one
 * value and any code can assign the fields directly.
 */
using System.ComponentModel;

namespace LansaTec.ViewModels
{
    public class PageChanging : INotifyPropertyChanged
    {
        public static string _title;
        public static bool _hasBack;
        public static int TestMode { get; set; }

        public string Title
        {
            // The property is read-only and raises no notification, so a binding picks up a new
            // title only when it reads again.
            get => _title;
        }

        public bool HasBack
        {
            get => _hasBack;
        }

        public PageChanging()
        {
            // Constructing any instance overwrites the shared title for all instances. When TestMode
            // is 0, the title is "Orders".
            if (TestMode==0)
            {
                _title = "Orders";
            }
            else
            {
                // Any nonzero TestMode, negative values included, selects this title.
                _title = "test";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        
    }
}

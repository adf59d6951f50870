/*
 * Partial class carrying a bindable Color named IsActive that notifies listeners when the colour
 * changes.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    public partial class FrameBackground : INotifyPropertyChanged
    {
        Color _isActive;

        public Color IsActive
        {
            get
            {
                return _isActive;
            }


            set
            {
                if (IsActive != value)
                {
                    if (value != _isActive)
                    {
                        _isActive = value;
                        // An empty property name tells INotifyPropertyChanged listeners that all
                        // properties changed. A second event for IsActive follows below, so one
                        // change produces two notifications.
                        NotifyPropertyChanged(""); 
                    }
                    
                    NotifyPropertyChanged(nameof(IsActive));
                }

            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

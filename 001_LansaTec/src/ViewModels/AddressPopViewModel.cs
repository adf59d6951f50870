/*
 * Holds address details for a popup in static properties, so every instance and any code reading
 * the class see the same values.
 */
using System.ComponentModel;

namespace LansaTec.ViewModels
{
    public class AddressPopViewModel : INotifyPropertyChanged
    {
        public string _fulladdress;
        /// <summary>
        /// These are static auto-properties, so assigning them raises no PropertyChanged, and
        /// bindings are not told through this class when they change.
        /// </summary>
        public static bool PopUpIsOn { get; set; }
        public static string TakeAddress { get; set; }
        public static string Fulladdress { get; set; }

        public static string Number { get; set; }
        public static string floor { get; set; }
        public static string postalcode { get; set; }
        public static string Street { get; set; }
        public static string area { get; set; }

        public AddressPopViewModel()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

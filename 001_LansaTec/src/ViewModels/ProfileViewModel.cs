using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    class ProfileViewModel : INotifyPropertyChanged
    {
        public String DateofBirth { get; set; }
        public String customer_code_365 { get; set; }
        public String Fullname { get; set; }
        public String PhoneNumber { get; set; }
        public String Email { get; set; }
        public String Address { get; set; }
        public ProfileViewModel()
        {
            // The constructor cannot await, so Try runs fire-and-forget and the properties stay
            // null until login completes; setting them then raises PropertyChanged (woven by
            // PropertyChanged.Fody), so a bound page shows them.
            Try(); 
        }
        public async void Try()
        {
            if (await Classes.Static.LogInManager.TryLogIn() == LogInManagerResponse.Success)
            {
                Fullname = Classes.Static.LogInManager.Customer.FirstName;
                DateofBirth = Classes.Static.LogInManager.Customer.DateOfBirth;
                PhoneNumber = Classes.Static.LogInManager.Customer.Tel1;
                Email = Classes.Static.LogInManager.Customer.Email;
                Address = Classes.Static.LogInManager.Customer.AddressLine1;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

/*
 * Holds a static B2BCustomerClass in info, shared by every instance; the constructor does nothing.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.ViewModels
{
    class PhoneValidationViewModel
    {



        public static B2BCustomerClass info { get; set; }

        public PhoneValidationViewModel()
        {
            

        }

    }
}

/*
 * Copies the logged-in customer's profile from LogInManager.Customer into bindable properties,
 * each raising change notification through SetValue. The constructor passes the customer's full
 * name to the base class and then calls Init. LogInManager.Customer must therefore be set before
 * this view model is created.
 */
using LansaTec.Classes.Static;

namespace LansaTec.ViewModels
{
    class ProfilePageViewModel : NavPageBaseViewModel
    {
       

        public ProfilePageViewModel() : base(LogInManager.Customer.FullName)
        {
          
            Init();
           
        }


        private int _CurentLoyalty;
        public int CurentLoyalty
        {
            get => _CurentLoyalty;


            set => SetValue(ref _CurentLoyalty, value);
        }


        private int _LoyaltyEver;
        public int LoyaltyEver
        {

            get => _LoyaltyEver;


            set => SetValue(ref _LoyaltyEver, value);
        }


        private string _CustomerCode;
        public string CustomerCode
        {
            get => _CustomerCode;

            set => SetValue(ref _CustomerCode, value);
        }
        private string _Gender;
        public string Gender
        {
            get => _Gender;

            set => SetValue(ref _Gender, value);
        }

        private string _DateOfBirth;
        public string DateOfBirth
        {
            get => _DateOfBirth;

            set => SetValue(ref _DateOfBirth, value);
        }

        private string _Telephone;
        public string Telephone
        {
            get => _Telephone;

            set => SetValue(ref _Telephone, value);
        }

        private string _Email;
        public string Email
        {
            get => _Email;

            set => SetValue(ref _Email, value);
        }


        /// <summary>
        /// Reads every value afresh from LogInManager.Customer on each call, so calling it again
        /// after the customer changes updates the bound fields.
        /// </summary>
        public void Init()
        {
            // The (int) casts drop any fractional part of the balances, so a balance of 12.7 shows
            // as 12.
            CurentLoyalty = (int)LogInManager.Customer.PointsBalance;
            LoyaltyEver = (int)LogInManager.Customer.PointsEverBalance;

            CustomerCode = LogInManager.Customer.CustomerCode365;
            Gender = LogInManager.Customer.Gender;
            DateOfBirth = LogInManager.Customer.DateOfBirth;
            Telephone = LogInManager.Customer.Tel1;
            Email = LogInManager.Customer.Email;

        }
    }
}

/*
 * Builds the body that creates a customer under the key "customer", with the token that
 * JsonStandard adds. One constructor takes separate values for a new private customer entered from
 * a mobile device. The other copies the fields of an existing Customer object.
 */
using System;
using LansaTec.Classes.ApiClasses;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonCreateCustomer : JsonStandard
    {
        CustomerFields customerFields
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "customer")]
        public CustomerFields Customer
        {
            get
            {
                return customerFields;
            }
        }

        public JsonCreateCustomer(string code, string fName, string lName, string storeCode, DateTime bDate, string phone, string email, string gender, string address, string town = null) : base()
        {
            // An unset DateTime (default, 0001-01-01) becomes an empty string. Any other date is
            // written in the form yyyy-MM-dd, for example 7 March 1990 gives "1990-03-07".
            string stringOfDateTime = bDate == default(DateTime) ? "" : bDate.ToString("yyyy-MM-dd");
            // Fills CustomerCode and not CustomerCode365. It is always a person (IsCompany false),
            // always active, and marked as coming from a mobile device.
            customerFields = new CustomerFields()
            {
                CustomerCode = code,
                IsCompany = false,
                FirstName = fName,
                LastName = lName,
                StoreCode365 = storeCode,
                Active = true,
                DateOfBirth = stringOfDateTime,
                Gender = gender,
                Address = address,
                Tel1 = phone,
                Sms = phone,
                Email = email,
                FromMbileDevice = true,
                Town = string.IsNullOrEmpty(town) ? "" : town,
                LoyaltyFactor = Helpers.Constants.CustomerDefaultLoyaltyFactor
            };
        }

        /// <summary>
        /// Copies an existing customer. It fills CustomerCode365 and the country code, leaves
        /// CustomerCode null and FromMbileDevice false, and still forces Active to true.
        /// </summary>
        public JsonCreateCustomer(Customer customer) : base()
        {
            customerFields = new CustomerFields()
            {
                CustomerCode365 = customer.CustomerCode365,
                IsCompany = customer.IsCompany,
                FirstName = customer.FirstName,
                LastName = customer.LastName,
                Address = customer.AddressLine1,
                StoreCode365 = customer.StoreCode365,
                Active = true,
                DateOfBirth = customer.DateOfBirthApi,
                Gender = customer.GenderApi,
                Email  = customer.Email,
                Tel1 = customer.Tel1,
                Sms = customer.Sms,
                Town = customer.Town,
                CountryCodeIso2 = customer.CountryCodeIso2,
                LoyaltyFactor = Helpers.Constants.CustomerDefaultLoyaltyFactor
            };
        }

    }
}

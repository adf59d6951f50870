/*
 * Bindable part of the partial Customer class. Each JSON-mapped property keeps its value in a
 * private backing field and raises PropertyChanged only when an assignment actually changes that
 * value, so bound views refresh without redundant notifications. Setters for fields that feed a
 * computed property also raise the computed property's event. First and last name notify FullName,
 * the three address lines and postal code notify FullAddress, and the raw gender and birth-date
 * strings notify Gender and DateOfBirth. Those computed properties are JsonIgnore, so only the raw
 * fields travel to and from the API. Newtonsoft.Json assigns through these same setters, so
 * deserializing into a live instance raises events as well.
 */
using LansaTec.Resources;
using System;
using System.ComponentModel;

namespace LansaTec.Classes.ApiClasses
{
    public partial class Customer : INotifyPropertyChanged
    {
        private string _customerCode365;
        [Newtonsoft.Json.JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365
        {
            set
            {
                // string.Equals is ordinal and case-sensitive and treats two nulls as equal.
                // Changing only the letter case therefore counts as a change and raises the event,
                // while assigning null over null does not.
                if (string.Equals(_customerCode365, value))
                    return;

                _customerCode365 = value;
                OnPropertyChanged(PropertyName.CustomerCode365);

            }
            get { return _customerCode365; }
        }

        private double _pointsBalance;
        [Newtonsoft.Json.JsonProperty(PropertyName = "points_balance")]
        public double PointsBalance
        {
            set
            {
                // This is an exact double comparison. Because NaN never equals NaN, assigning NaN
                // over NaN raises the event every time.
                if (_pointsBalance == value)
                    return;

                _pointsBalance = value;
                OnPropertyChanged(PropertyName.PointsBalance);

            }
            get { return _pointsBalance; }
        }

        private double _pointsEverBalance;
        [Newtonsoft.Json.JsonProperty(PropertyName = "points_ever_balance")]
        public double PointsEverBalance
        {
            set
            {
                if (_pointsEverBalance == value)
                    return;

                _pointsEverBalance = value;
                OnPropertyChanged(PropertyName.PointsEverBalance);

            }
            get { return _pointsEverBalance; }
        }
        private bool _isCompany;

        [Newtonsoft.Json.JsonProperty(PropertyName = "is_company")]
        public bool IsCompany
        {
            set
            {
                if (_isCompany == value)
                    return;

                _isCompany = value;
                OnPropertyChanged(PropertyName.IsCompany);

            }
            get { return _isCompany; }
        }

        private string _companyName;
        [Newtonsoft.Json.JsonProperty(PropertyName = "company_name")]
        public string CompanyName
        {
            set
            {
                if (string.Equals(_companyName, value))
                    return;

                _companyName = value;
                OnPropertyChanged(PropertyName.CompanyName);

            }
            get { return _companyName; }
        }

        private string _lastName;

        [Newtonsoft.Json.JsonProperty(PropertyName = "last_name")]
        public string LastName
        {
            set
            {
                if (string.Equals(_lastName, value))
                    return;

                _lastName = value;
                // Both events fire on every real change, with FullName first, because FullName is
                // derived from this field.
                OnPropertyChanged(PropertyName.FullName);
                OnPropertyChanged(PropertyName.LastName);

            }
            get { return _lastName; }
        }

        private string _firstName;
        [Newtonsoft.Json.JsonProperty(PropertyName = "first_name")]
        public string FirstName
        {
            set
            {
                if (string.Equals(_firstName, value))
                    return;

                _firstName = value;
                OnPropertyChanged(PropertyName.FullName);
                // FirstName is the other half of FullName, so that event is raised here too.
                OnPropertyChanged(PropertyName.FirstName);
            }
            get { return _firstName; }
        }

        private string _StoreCode365;
        [Newtonsoft.Json.JsonProperty(PropertyName = "store_code_365")]
        public string StoreCode365
        {
            set
            {
                if (string.Equals(_StoreCode365, value))
                    return;

                _StoreCode365 = value;
                OnPropertyChanged(PropertyName.StoreCode365);

            }
            get { return _StoreCode365; }
        }

        private bool _active;
        [Newtonsoft.Json.JsonProperty(PropertyName = "active")]
        public bool Active
        {
            set
            {
                if (_active == value)
                    return;

                _active = value;
                OnPropertyChanged(PropertyName.Active);

            }
            get { return _active; }
        }

        string _dateOfBirth;

        /// <summary>
        /// Holds the API's raw date_of_birth text. DateOfBirth is the display form derived from it,
        /// which is why both events fire on change.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "date_of_birth")]
        public string DateOfBirthApi
        {
            set
            {
                if (string.Equals(_dateOfBirth, value))
                    return;

                _dateOfBirth = value;
                OnPropertyChanged(PropertyName.DateOfBirth);
                OnPropertyChanged(PropertyName.DateOfBirthApi);
            }
            get { return _dateOfBirth; }
        }

        string _gender;

        /// <summary>
        /// Holds the raw gender code from the API. Gender turns it into a localized label, so both
        /// events fire here.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "gender")]
        public string GenderApi
        {
            set
            {
                if (string.Equals(_gender, value))
                    return;

                _gender = value;
                OnPropertyChanged(PropertyName.Gender);
                OnPropertyChanged(PropertyName.GenderApi);
            }
            get { return _gender; }
        }

        private string _tel1;
        [Newtonsoft.Json.JsonProperty(PropertyName = "tel_1")]
        public string Tel1
        {
            set
            {
                if (string.Equals(_tel1, value))
                    return;

                _tel1 = value;
                OnPropertyChanged(PropertyName.Tel1);

            }
            get { return _tel1; }
        }

        private string _sms;
        [Newtonsoft.Json.JsonProperty(PropertyName = "sms")]
        public string Sms
        {
            set
            {
                if (string.Equals(_sms, value))
                    return;

                _sms = value;
                OnPropertyChanged(PropertyName.Sms);

            }
            get { return _sms; }
        }

        private string _email;
        [Newtonsoft.Json.JsonProperty(PropertyName = "email")]
        public string Email
        {
            set
            {
                if (string.Equals(_email, value))
                    return;

                _email = value;
                OnPropertyChanged(PropertyName.Email);

            }
            get { return _email; }
        }

        private string _addressLine1;
        [Newtonsoft.Json.JsonProperty(PropertyName = "address_line_1")]
        public string AddressLine1
        {
            set
            {
                if (string.Equals(_addressLine1, value))
                    return;

                _addressLine1 = value;
                // FullAddress concatenates this field, so anything bound to the combined address
                // is notified as well.
                OnPropertyChanged(PropertyName.FullAddress);
                OnPropertyChanged(PropertyName.AddressLine1);

            }
            get { return _addressLine1; }
        }
        private string _addressLine2;
        [Newtonsoft.Json.JsonProperty(PropertyName = "address_line_2")]
        public string AddressLine2
        {
            set
            {
                if (string.Equals(_addressLine2, value))
                    return;

                _addressLine2 = value;
                OnPropertyChanged(PropertyName.FullAddress);
                OnPropertyChanged(PropertyName.AddressLine2);

            }
            get { return _addressLine2; }
        }
        private string _addressLine3;
        [Newtonsoft.Json.JsonProperty(PropertyName = "address_line_3")]
        public string AddressLine3
        {
            set
            {
                if (string.Equals(_addressLine3, value))
                    return;

                _addressLine3 = value;
                OnPropertyChanged(PropertyName.FullAddress);
                OnPropertyChanged(PropertyName.AddressLine3);

            }
            get { return _addressLine3; }
        }

        string _postalCode;
        [Newtonsoft.Json.JsonProperty(PropertyName = "postal_code")]
        public string PostalCode
        {
            set
            {
                if (string.Equals(_postalCode, value))
                    return;

                _postalCode = value;
                OnPropertyChanged(PropertyName.FullAddress);
                OnPropertyChanged(PropertyName.PostalCode);

            }
            get { return _postalCode; }
        }

        string _town;
        [Newtonsoft.Json.JsonProperty(PropertyName = "town")]
        public string Town
        {
            set
            {
                if (string.Equals(_town, value))
                    return;

                _town = value;
                // Town is not part of FullAddress, so only its own event is raised.
                OnPropertyChanged(PropertyName.Town);

            }
            get { return _town; }
        }

        private string _countryCodeIso2;
        [Newtonsoft.Json.JsonProperty(PropertyName = "country_code_iso2")]
        public string CountryCodeIso2
        {
            set
            {
                if (string.Equals(_countryCodeIso2, value))
                    return;

                _countryCodeIso2 = value;
                OnPropertyChanged(PropertyName.CountryCodeIso2);

            }
            get { return _countryCodeIso2; }
        }

        private string _countryName;
        [Newtonsoft.Json.JsonProperty(PropertyName = "country_name")]
        public string CountryName
        {
            set
            {
                if (string.Equals(_countryName, value))
                    return;

                _countryName = value;
                OnPropertyChanged(PropertyName.CountryName);

            }
            get { return _countryName; }
        }

        private bool _optInEmail;
        /// <summary>
        /// OptInEmail is mapped to the JSON key autoemail, and OptInSms below is mapped to autosms.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "autoemail")]
        public bool OptInEmail
        {
            set
            {
                if (_optInEmail == value)
                    return;

                _optInEmail = value;
                OnPropertyChanged(PropertyName.OptInEmail);

            }
            get { return _optInEmail; }
        }

        private bool _optInSms;
        [Newtonsoft.Json.JsonProperty(PropertyName = "autosms")]
        public bool OptInSms
        {
            set
            {
                if (_optInSms == value)
                    return;

                _optInSms = value;
                OnPropertyChanged(PropertyName.OptInSms);

            }
            get { return _optInSms; }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string FullName
        {
            get
            {
                // Null parts concatenate as empty text. For example, FirstName "A" with LastName
                // null gives "A " with a trailing space.
                return FirstName + " " + LastName;
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string FullAddress
        {
            get
            {
                // Always joins four parts with single spaces. With only AddressLine1 "Main 5" and
                // PostalCode "1010" set, the result is "Main 5   1010" with three spaces. Town is
                // not included.
                return AddressLine1 + " " + AddressLine2 + " " + AddressLine3 + " " + PostalCode;
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string Gender
        {
            get
            {
                // Blank or whitespace input returns null. "M" or "m" gives AppStrings.Male, and
                // every other non-blank value, not only "F", gives AppStrings.Female.
                if (string.IsNullOrWhiteSpace(GenderApi))
                    return null;
                else if (GenderApi.ToUpper() == "M")
                    return AppStrings.Male;
                else
                    return AppStrings.Female;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string DateOfBirth
        {
            get
            {
                // Blank input returns null. Otherwise Convert.ToDateTime parses with the current
                // culture and throws FormatException on text it cannot read. The "/" in the format
                // is replaced by the culture's date separator.
                if (string.IsNullOrWhiteSpace(DateOfBirthApi))
                    return null;
                else
                    return Convert.ToDateTime(DateOfBirthApi).ToString("dd/MM/yyyy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call does nothing when no handler is subscribed. It reads the
        /// delegate once, so a handler removed between the check and the call cannot cause a null
        /// reference.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}

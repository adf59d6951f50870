/*
 * Holds customer search criteria that are sent as JSON. Each filter is one string under the
 * snake_case key set by its JsonProperty attribute. Every public filter reads from a private
 * auto-property and turns null or empty into "", so a serialized instance writes "" for each unset
 * filter rather than null. No value is parsed or checked here: ranges, dates, amounts, ids and
 * numbers all stay as the caller's text. Each pair of members repeats the same store-and-normalize
 * pattern, so a new filter means copying one pair and giving it a key.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Classes.PostOffice.Classes
{
    /// <summary>
    /// Extends PagingFilters and adds no methods. It has only string filters, each built from a
    /// private store and a public wrapper.
    /// </summary>
    internal class CustomersFilters : PagingFilters
    {
        /// <summary>
        /// Backing store for CustomerCodeSelection. It is a private property without a JsonProperty
        /// attribute, so Newtonsoft's default contract skips it and only the public wrapper reaches
        /// the JSON.
        /// </summary>
        private string customerCodeSelection { get; set; }
        /// <summary>
        /// On deserialization Newtonsoft assigns through the public setter, so a JSON null lands in
        /// the backing store and still reads back as "".
        /// </summary>
        [JsonProperty(PropertyName = "customer_code_365_selection")]
        public string CustomerCodeSelection
        {
            get
            {
                // IsNullOrEmpty does not trim. A value of " " is returned unchanged, while null
                // and "" both come back as "", so a reader cannot tell a never-set filter from one
                // set to empty.
                if (!string.IsNullOrEmpty(customerCodeSelection)) return customerCodeSelection;
                return "";
            }
            // The setter stores the value as given, null included. Normalizing happens only on
            // read, so the stored value and the read value can differ.
            set { customerCodeSelection = value; }
        }
        private string secondaryCustomerCodeSelection { get; set; }
        /// <summary>
        /// The C# name puts Secondary first while the key is customer_code_secondary_selection.
        /// Renaming the property leaves the wire format alone, but editing the key string changes
        /// it.
        /// </summary>
        [JsonProperty(PropertyName = "customer_code_secondary_selection")]
        public string SecondaryCustomerCodeSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(secondaryCustomerCodeSelection)) return secondaryCustomerCodeSelection;
                return "";
            }
            set { secondaryCustomerCodeSelection = value; }
        }
        /// <summary>
        /// Unlike most filters, the key company_type has no _selection suffix. Both the key and the
        /// value go out exactly as written.
        /// </summary>
        private string companyType { get; set; }
        [JsonProperty(PropertyName = "company_type")]
        public string CompanyType
        {
            get
            {
                // An unset CompanyType serializes as "company_type": "" and never as null. Any
                // receiver sees the key on every request.
                if (!string.IsNullOrEmpty(companyType)) return companyType;
                return "";
            }
            set { companyType = value; }
        }
        private string companyNameSelection { get; set; }
        [JsonProperty(PropertyName = "company_name_selection")]
        public string CompanyNameSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(companyNameSelection)) return companyNameSelection;
                return "";
            }
            set { companyNameSelection = value; }
        }
        /// <summary>
        /// LastNameSelection and FirstNameSelection are independent keys. Setting one leaves the
        /// other sending "".
        /// </summary>
        private string lastNameSelection { get; set; }
        [JsonProperty(PropertyName = "last_name_selection")]
        public string LastNameSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(lastNameSelection)) return lastNameSelection;
                return "";
            }
            set { lastNameSelection = value; }
        }
        private string firstNameSelection { get; set; }
        [JsonProperty(PropertyName = "first_name_selection")]
        public string FirstNameSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(firstNameSelection)) return firstNameSelection;
                return "";
            }
            set { firstNameSelection = value; }
        }
        private string storeCodeSelection { get; set; }
        /// <summary>
        /// The key store_code_365_selection keeps the _365_ segment that the C# name
        /// StoreCodeSelection drops. The same holds for the customer code key above.
        /// </summary>
        [JsonProperty(PropertyName = "store_code_365_selection")]
        public string StoreCodeSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(storeCodeSelection)) return storeCodeSelection;
                return "";
            }
            set { storeCodeSelection = value; }
        }
        /// <summary>
        /// The key active_type also lacks the _selection suffix. Its value is free text with no
        /// fixed set of allowed strings checked here.
        /// </summary>
        private string activeType { get; set; }
        [JsonProperty(PropertyName = "active_type")]
        public string ActiveType
        {
            get
            {
                if (!string.IsNullOrEmpty(activeType)) return activeType;
                return "";
            }
            set { activeType = value; }
        }
        /// <summary>
        /// Lower end of a date-of-birth range paired with DateOfBirthTo. Both are plain strings, so
        /// neither their format nor the order of the two ends is checked here.
        /// </summary>
        private string dateOfBirthFrom { get; set; }
        [JsonProperty(PropertyName = "date_of_birth_from")]
        public string DateOfBirthFrom
        {
            get
            {
                if (!string.IsNullOrEmpty(dateOfBirthFrom)) return dateOfBirthFrom;
                return "";
            }
            set { dateOfBirthFrom = value; }
        }
        /// <summary>
        /// Upper end of the same range. Leaving it null while the lower end is set sends
        /// date_of_birth_to as "" next to a filled date_of_birth_from.
        /// </summary>
        private string dateOfBirthTo { get; set; }
        [JsonProperty(PropertyName = "date_of_birth_to")]
        public string DateOfBirthTo
        {
            get
            {
                if (!string.IsNullOrEmpty(dateOfBirthTo)) return dateOfBirthTo;
                return "";
            }
            set { dateOfBirthTo = value; }
        }
        /// <summary>
        /// Tel1Selection and Tel2Selection fill separate keys. Assigning one never copies the value
        /// to the other.
        /// </summary>
        private string tel1Selection { get; set; }
        [JsonProperty(PropertyName = "tel_1_selection")]
        public string Tel1Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(tel1Selection)) return tel1Selection;
                return "";
            }
            set { tel1Selection = value; }
        }
        private string tel2Selection { get; set; }
        [JsonProperty(PropertyName = "tel_2_selection")]
        public string Tel2Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(tel2Selection)) return tel2Selection;
                return "";
            }
            set { tel2Selection = value; }
        }
        /// <summary>
        /// The mobile, SMS and fax filters follow the same pattern. Each key is written on every
        /// serialization, as "" when unset.
        /// </summary>
        private string mobileSelection { get; set; }
        [JsonProperty(PropertyName = "mobile_selection")]
        public string MobileSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(mobileSelection)) return mobileSelection;
                return "";
            }
            set { mobileSelection = value; }
        }
        private string smsSelection { get; set; }
        [JsonProperty(PropertyName = "sms_selection")]
        public string SmsSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(smsSelection)) return smsSelection;
                return "";
            }
            set { smsSelection = value; }
        }
        private string faxSelection { get; set; }
        [JsonProperty(PropertyName = "fax_selection")]
        public string FaxSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(faxSelection)) return faxSelection;
                return "";
            }
            set { faxSelection = value; }
        }
        private string emailSelection { get; set; }
        [JsonProperty(PropertyName = "email_selection")]
        public string EmailSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(emailSelection)) return emailSelection;
                return "";
            }
            set { emailSelection = value; }
        }
        private string websiteSelection { get; set; }
        [JsonProperty(PropertyName = "website_selection")]
        public string WebsiteSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(websiteSelection)) return websiteSelection;
                return "";
            }
            set { websiteSelection = value; }
        }
        /// <summary>
        /// The two category filters are numbered slots with their own keys, categories_1_selection
        /// and categories_2_selection.
        /// </summary>
        private string categories1Selection { get; set; }
        [JsonProperty(PropertyName = "categories_1_selection")]
        public string Categories1Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(categories1Selection)) return categories1Selection;
                return "";
            }
            set { categories1Selection = value; }
        }
        private string categories2Selection { get; set; }
        [JsonProperty(PropertyName = "categories_2_selection")]
        public string Categories2Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(categories2Selection)) return categories2Selection;
                return "";
            }
            set { categories2Selection = value; }
        }
        /// <summary>
        /// Lower bound of a credit-limit range kept as text. Example: set CreditLimitAmountFrom to
        /// "500" and leave CreditLimitAmountTo null. The JSON then holds credit_limit_amount_from
        /// "500" and credit_limit_amount_to "".
        /// </summary>
        private string creditLimitAmountFrom { get; set; }
        [JsonProperty(PropertyName = "credit_limit_amount_from")]
        public string CreditLimitAmountFrom
        {
            get
            {
                if (!string.IsNullOrEmpty(creditLimitAmountFrom)) return creditLimitAmountFrom;
                // A value such as "1,000.50" passes through unchanged, because this class parses
                // no numbers or separators.
                return "";
            }
            set { creditLimitAmountFrom = value; }
        }
        /// <summary>
        /// Upper bound of the credit-limit range. Nothing here compares it with
        /// CreditLimitAmountFrom, so a lower upper bound is sent as is.
        /// </summary>
        private string creditLimitAmountTo { get; set; }
        [JsonProperty(PropertyName = "credit_limit_amount_to")]
        public string CreditLimitAmountTo
        {
            get
            {
                if (!string.IsNullOrEmpty(creditLimitAmountTo)) return creditLimitAmountTo;
                return "";
            }
            set { creditLimitAmountTo = value; }
        }
        /// <summary>
        /// Kept as text even though it holds an id, so a value like "0042" is sent with its leading
        /// zeros intact.
        /// </summary>
        private string customerIdSelection { get; set; }
        [JsonProperty(PropertyName = "customer_id_selection")]
        public string CustomerIdSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(customerIdSelection)) return customerIdSelection;
                return "";
            }
            set { customerIdSelection = value; }
        }
        private string vatRegistrationNumberSelection { get; set; }
        [JsonProperty(PropertyName = "vat_registration_number_selection")]
        public string VatRegistrationNumberSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(vatRegistrationNumberSelection)) return vatRegistrationNumberSelection;
                return "";
            }
            set { vatRegistrationNumberSelection = value; }
        }
        /// <summary>
        /// Remarks filter. Like every other filter it is sent verbatim, with no length limit
        /// applied here.
        /// </summary>
        private string remarksSelection { get; set; }
        [JsonProperty(PropertyName = "remarks_selection")]
        public string RemarksSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(remarksSelection)) return remarksSelection;
                return "";
            }
            set { remarksSelection = value; }
        }
        /// <summary>
        /// The three address-line filters each go under their own numbered key. A term meant for
        /// any line has to be set on each property that should carry it.
        /// </summary>
        private string addressLine1Selection { get; set; }
        [JsonProperty(PropertyName = "address_line_1_selection")]
        public string AddressLine1Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(addressLine1Selection)) return addressLine1Selection;
                return "";
            }
            set { addressLine1Selection = value; }
        }
        private string addressLine2Selection { get; set; }
        [JsonProperty(PropertyName = "address_line_2_selection")]
        public string AddressLine2Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(addressLine2Selection)) return addressLine2Selection;
                return "";
            }
            set { addressLine2Selection = value; }
        }
        private string addressLine3Selection { get; set; }
        [JsonProperty(PropertyName = "address_line_3_selection")]
        public string AddressLine3Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(addressLine3Selection)) return addressLine3Selection;
                return "";
            }
            set { addressLine3Selection = value; }
        }
        /// <summary>
        /// Held as a string, unlike postal_code in Data, which is an int. Leading zeros set here
        /// survive serialization.
        /// </summary>
        private string postalCodeSelection { get; set; }
        [JsonProperty(PropertyName = "postal_code_selection")]
        public string PostalCodeSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(postalCodeSelection)) return postalCodeSelection;
                return "";
            }
            set { postalCodeSelection = value; }
        }
        private string townSelection { get; set; }
        [JsonProperty(PropertyName = "town_selection")]
        public string TownSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(townSelection)) return townSelection;
                return "";
            }
            set { townSelection = value; }
        }
        /// <summary>
        /// The key keeps its iso2 segment as written. No check on length or letter case is made
        /// before the value is sent.
        /// </summary>
        private string countryCodeIso2Selection { get; set; }
        [JsonProperty(PropertyName = "country_code_iso2_selection")]
        public string CountryCodeIso2Selection
        {
            get
            {
                if (!string.IsNullOrEmpty(countryCodeIso2Selection)) return countryCodeIso2Selection;
                return "";
            }
            set { countryCodeIso2Selection = value; }
        }
        /// <summary>
        /// The contact-name filters are separate from LastNameSelection and FirstNameSelection and
        /// go under their own contact_ keys.
        /// </summary>
        private string contactLastNameSelection { get; set; }
        [JsonProperty(PropertyName = "contact_last_name_selection")]
        public string ContactLastNameSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(contactLastNameSelection)) return contactLastNameSelection;
                return "";
            }
            set { contactLastNameSelection = value; }
        }
        private string contactFirstNameSelection { get; set; }
        [JsonProperty(PropertyName = "contact_first_name_selection")]
        public string ContactFirstNameSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(contactFirstNameSelection)) return contactFirstNameSelection;
                return "";
            }
            set { contactFirstNameSelection = value; }
        }
        /// <summary>
        /// The default-price filter is text as well, so any format the caller supplies is sent
        /// unchanged.
        /// </summary>
        private string defaultPriceSelection { get; set; }
        [JsonProperty(PropertyName = "default_price_selection")]
        public string DefaultPriceSelection
        {
            get
            {
                if (!string.IsNullOrEmpty(defaultPriceSelection)) return defaultPriceSelection;
                return "";
            }
            set { defaultPriceSelection = value; }
        }
        /// <summary>
        /// The C# name TextField1 drops the Selection suffix that the key text_field_1_selection
        /// carries. Code that sets filters uses TextField1 to TextField5, while the JSON carries
        /// the _selection keys.
        /// </summary>
        private string textField1 { get; set; }
        [JsonProperty(PropertyName = "text_field_1_selection")]
        public string TextField1
        {
            get
            {
                if (!string.IsNullOrEmpty(textField1)) return textField1;
                return "";
            }
            set { textField1 = value; }
        }
        /// <summary>
        /// Same naming gap as TextField1. The key suffix _selection exists only on the JSON side.
        /// </summary>
        private string textField2 { get; set; }
        [JsonProperty(PropertyName = "text_field_2_selection")]
        public string TextField2
        {
            get
            {
                if (!string.IsNullOrEmpty(textField2)) return textField2;
                return "";
            }
            set { textField2 = value; }
        }
        private string textField3 { get; set; }
        [JsonProperty(PropertyName = "text_field_3_selection")]
        public string TextField3
        {
            get
            {
                if (!string.IsNullOrEmpty(textField3)) return textField3;
                return "";
            }
            set { textField3 = value; }
        }
        private string textField4 { get; set; }
        [JsonProperty(PropertyName = "text_field_4_selection")]
        public string TextField4
        {
            get
            {
                if (!string.IsNullOrEmpty(textField4)) return textField4;
                return "";
            }
            set { textField4 = value; }
        }
        private string textField5 { get; set; }
        [JsonProperty(PropertyName = "text_field_5_selection")]
        public string TextField5
        {
            get
            {
                if (!string.IsNullOrEmpty(textField5)) return textField5;
                return "";
            }
            set { textField5 = value; }
        }
        /// <summary>
        /// A numeric filter held as text, so "12.5" and "abc" are both sent verbatim. No number
        /// parsing happens in this class.
        /// </summary>
        private string numberField1 { get; set; }
        [JsonProperty(PropertyName = "number_field_1_selection")]
        public string NumberField1
        {
            get
            {
                if (!string.IsNullOrEmpty(numberField1)) return numberField1;
                return "";
            }
            set { numberField1 = value; }
        }
        /// <summary>
        /// NumberField2 to NumberField5 repeat NumberField1, each with its own
        /// number_field_N_selection key.
        /// </summary>
        private string numberField2 { get; set; }
        [JsonProperty(PropertyName = "number_field_2_selection")]
        public string NumberField2
        {
            get
            {
                if (!string.IsNullOrEmpty(numberField2)) return numberField2;
                return "";
            }
            set { numberField2 = value; }
        }
        private string numberField3 { get; set; }
        [JsonProperty(PropertyName = "number_field_3_selection")]
        public string NumberField3
        {
            get
            {
                if (!string.IsNullOrEmpty(numberField3)) return numberField3;
                return "";
            }
            set { numberField3 = value; }
        }
        private string numberField4 { get; set; }
        [JsonProperty(PropertyName = "number_field_4_selection")]
        public string NumberField4
        {
            get
            {
                if (!string.IsNullOrEmpty(numberField4)) return numberField4;
                return "";
            }
            set { numberField4 = value; }
        }
        private string numberField5 { get; set; }
        [JsonProperty(PropertyName = "number_field_5_selection")]
        public string NumberField5
        {
            get
            {
                if (!string.IsNullOrEmpty(numberField5)) return numberField5;
                return "";
            }
            set { numberField5 = value; }
        }
        /// <summary>
        /// The five date fields come in From and To pairs with keys date_field_N_from and
        /// date_field_N_to. Unlike the text and number fields, these keys have no _selection
        /// suffix.
        /// </summary>
        private string dateField1From { get; set; }
        [JsonProperty(PropertyName = "date_field_1_from")]
        public string DateField1From
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField1From)) return dateField1From;
                return "";
            }
            set { dateField1From = value; }
        }
        private string dateField1To { get; set; }
        [JsonProperty(PropertyName = "date_field_1_to")]
        public string DateField1To
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField1To)) return dateField1To;
                return "";
            }
            set { dateField1To = value; }
        }
        /// <summary>
        /// Each pair is independent of the others. Setting DateField2From leaves every other date
        /// key at "".
        /// </summary>
        private string dateField2From { get; set; }
        [JsonProperty(PropertyName = "date_field_2_from")]
        public string DateField2From
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField2From)) return dateField2From;
                return "";
            }
            set { dateField2From = value; }
        }
        private string dateField2To { get; set; }
        [JsonProperty(PropertyName = "date_field_2_to")]
        public string DateField2To
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField2To)) return dateField2To;
                return "";
            }
            set { dateField2To = value; }
        }
        private string dateField3From { get; set; }
        [JsonProperty(PropertyName = "date_field_3_from")]
        public string DateField3From
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField3From)) return dateField3From;
                return "";
            }
            set { dateField3From = value; }
        }
        private string dateField3To { get; set; }
        [JsonProperty(PropertyName = "date_field_3_to")]
        public string DateField3To
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField3To)) return dateField3To;
                return "";
            }
            set { dateField3To = value; }
        }
        private string dateField4From { get; set; }
        [JsonProperty(PropertyName = "date_field_4_from")]
        public string DateField4From
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField4From)) return dateField4From;
                return "";
            }
            set { dateField4From = value; }
        }
        private string dateField4To { get; set; }
        [JsonProperty(PropertyName = "date_field_4_to")]
        public string DateField4To
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField4To)) return dateField4To;
                return "";
            }
            set { dateField4To = value; }
        }
        private string dateField5From { get; set; }
        [JsonProperty(PropertyName = "date_field_5_from")]
        public string DateField5From
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField5From)) return dateField5From;
                return "";
            }
            set { dateField5From = value; }
        }
        /// <summary>
        /// The last range end. Like every other filter, an unset value reads and serializes as "",
        /// never null.
        /// </summary>
        private string dateField5To { get; set; }
        [JsonProperty(PropertyName = "date_field_5_to")]
        public string DateField5To
        {
            get
            {
                if (!string.IsNullOrEmpty(dateField5To)) return dateField5To;
                return "";
            }
            set { dateField5To = value; }
        }
    }
}

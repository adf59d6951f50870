/*
 * Describes a customer record for a create or update request. The public properties map to
 * snake_case keys such as first_name, tel_1 or country_code_iso2. Most values are strings.
 * IsCompany, Active and FromMbileDevice are booleans, and LoyaltyFactor is a double. Both
 * customer_code and customer_code_365 are present, and the code that builds the record sets one or
 * the other.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{
    class CustomerFields
    {
        [JsonProperty(PropertyName = "customer_code")]
        public string CustomerCode { get; set; }

        [JsonProperty(PropertyName = "customer_code_365")]
        public string CustomerCode365 { get; set; }

        [JsonProperty(PropertyName = "is_company")]
        public bool IsCompany { get; set; }

        [JsonProperty(PropertyName = "last_name")]
        public string LastName { get; set; }

        [JsonProperty(PropertyName = "first_name")]
        public string FirstName { get; set; }

        [JsonProperty(PropertyName = "store_code_365")]
        public string StoreCode365 { get; set; }

        [JsonProperty(PropertyName = "active")]
        public bool Active { get; set; }

        /// <summary>
        /// Kept as text. The builder writes yyyy-MM-dd, or an empty string when no date is known.
        /// </summary>
        [JsonProperty(PropertyName = "date_of_birth")]
        public string DateOfBirth { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        /// <summary>
        /// Tel1 and Sms are separate keys, but the phone-number constructor of JsonCreateCustomer
        /// puts the same number in both.
        /// </summary>
        [JsonProperty(PropertyName = "tel_1")]
        public string Tel1 { get; set; }

        [JsonProperty(PropertyName = "sms")]
        public string Sms { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        /// <summary>
        /// Only the first address line is carried, under the key address_line_1.
        /// </summary>
        [JsonProperty(PropertyName = "address_line_1")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "postal_code")]
        public string Postal { get; set; }

        [JsonProperty(PropertyName = "town")]
        public string Town { get; set; }

        [JsonProperty(PropertyName = "country_code_iso2")]
        public string CountryCodeIso2 { get; set; }

        /// <summary>
        /// A double, so the factor is written as a JSON number, not as text.
        /// </summary>
        [JsonProperty(PropertyName = "loyalty_factor")]
        public double LoyaltyFactor { get; set; }

        /// <summary>
        /// Mapped to from_mobile_device; the C# name is used as it stands.
        /// </summary>
        [JsonProperty(PropertyName = "from_mobile_device")]
        public bool FromMbileDevice { get; set; }
    }
}

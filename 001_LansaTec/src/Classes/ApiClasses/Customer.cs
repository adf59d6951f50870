/*
 * Carries one customer's store, device, login, role, contact, billing and tax details, plus a
 * Google token, as a single data object.
 */
namespace LansaTec.Classes.ApiClasses
{
    public partial class Customer
    {
        public int StoreID { get; set; }

        public int fk_nonce { get; set; }
        public string deviceid { get; set; }

        /// <summary>
        /// Json.NET neither writes this property to JSON nor fills it from JSON, so only code that
        /// sets it directly gives it a value.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string email { get; set; }
        public string password { get; set; }
        public int Role { get; set; }
        public int Secret_Key_id { get; set; }
        public string username { get; set; }
        public string billing_address { get; set; }

        public string firstname { get; set; }

        public string lastname { get; set; }

        public string purchase_email { get; set; }

        public string registration_email { get; set; }

        public string mobile_phone_number { get; set; }

        public string business_phone_number { get; set; }

        public string customer_tax_id { get; set; }
        public int ID { get; set; }

        public string GoogleToken { get; set; }
    }

}

/*
 * Data shape for a customer list response. Allcustomers adds a total count and an array of
 * List_Customers records to the NewApiResponse base. No property carries a JsonProperty attribute,
 * so Newtonsoft.Json binds each one to the JSON key with the same name. Newtonsoft's default name
 * matching also accepts keys that differ only in letter case. Each record is a flat copy of the
 * customer fields, including address, category, loyalty, custom text, number and date fields,
 * agent and balance.
 */
using Newtonsoft.Json;

namespace LansaTec.Classes.ApiClasses
{
    class Allcustomers : NewApiResponse
    {
        /// <summary>
        /// Read from its own key and not derived from list_customers, so nothing in this class
        /// keeps the count equal to the array length.
        /// </summary>
        public int total_count_list_customers { get; set; }

        /// <summary>
        /// Stays null when the response has no list_customers key, so callers that loop over it
        /// need a null check.
        /// </summary>
        public List_Customers[] list_customers { get; set; }

    }

    /// <summary>
    /// Holds a plain snapshot of one customer. Unlike Customer, it raises no change events and has
    /// no computed display properties.
    /// </summary>
    public class List_Customers
    {

        public string customer_code_365 { get; set; }
        public string customer_code_secondary { get; set; }
        public string account_code_365 { get; set; }
        public bool is_company { get; set; }
        public string company_name { get; set; }
        public string last_name { get; set; }
        public string first_name { get; set; }
        public string store_code_365 { get; set; }
        /// <summary>
        /// is_company and active are real bools. A missing key reads as false.
        /// </summary>
        public bool active { get; set; }
        /// <summary>
        /// Dates stay as the raw strings the API sent. Nothing here parses them, so format checks
        /// happen wherever they are used.
        /// </summary>
        public string date_of_birth { get; set; }
        public string gender { get; set; }
        public string tel_1 { get; set; }
        public string tel_2 { get; set; }
        public string mobile { get; set; }
        public string sms { get; set; }
        public string fax { get; set; }
        public string email { get; set; }
        public string website { get; set; }
        public string category_code_1_365 { get; set; }
        public string category_1_name { get; set; }
        public string category_code_2_365 { get; set; }
        public string category_2_name { get; set; }
        public string company_activity_code_365 { get; set; }
        public string company_activity_name { get; set; }
        /// <summary>
        /// Amounts, factors and balances are single-precision float with about seven significant
        /// digits. For example, 12345678.9 is stored as 12345679.
        /// </summary>
        public float credit_limit_amount { get; set; }
        public string customer_id { get; set; }
        public string vat_registration_number { get; set; }
        public string remarks { get; set; }
        public string address_line_1 { get; set; }
        public string address_line_2 { get; set; }
        public string address_line_3 { get; set; }
        public string postal_code { get; set; }
        public string town { get; set; }
        public string country_code_iso2 { get; set; }
        public string country_name { get; set; }
        public string contact_last_name { get; set; }
        public string contact_first_name { get; set; }
        /// <summary>
        /// default_price is an int, unlike the other numeric fields, which are float.
        /// </summary>
        public int default_price { get; set; }
        public float loyalty_factor { get; set; }
        public string text_field_1_value { get; set; }
        public string text_field_2_value { get; set; }
        public string text_field_3_value { get; set; }
        public string text_field_4_value { get; set; }
        public string text_field_5_value { get; set; }
        public float number_field_1_value { get; set; }
        public float number_field_2_value { get; set; }
        public float number_field_3_value { get; set; }
        public float number_field_4_value { get; set; }
        public float number_field_5_value { get; set; }
        public string date_field_1_value { get; set; }
        public string date_field_2_value { get; set; }
        public string date_field_3_value { get; set; }
        public string date_field_4_value { get; set; }
        public string date_field_5_value { get; set; }
        public float points_balance { get; set; }
        public float points_ever_balance { get; set; }
        /// <summary>
        /// is_euc and is_export are strings, unlike is_company and active. Any test on them has to
        /// compare text, not a bool.
        /// </summary>
        public string is_euc { get; set; }
        public string is_export { get; set; }
        public float discount_limit { get; set; }
        public string agent_code_365 { get; set; }
        public string agent_name { get; set; }
        public float balance { get; set; }
    }
}

/*
 * Builds a customer-listing request. It derives from JsonStandard, so the body also carries
 * api_credentials with the session token. The constructor creates one ListCustomers filter: the
 * name, last name, telephone and company come from the caller, the activity and company type are
 * fixed, and every other selection is set to an empty string. SetOnlyCounted, IncreasePageNumber
 * and GetPageSize change or read that same filter object. So one instance can be serialized, moved
 * on one page, and serialized again to fetch the next page.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    internal class JsonAllCustomers : JsonStandard
    {
        /// <summary>
        /// This property is private, so Json.NET does not serialize it. The filter reaches the JSON
        /// only through the public Customer getter.
        /// </summary>
        private ListCustomers customerFields
        {
            get; set;
        }

        /// <summary>
        /// Read-only and written under "filter_define". It returns the live filter, so every later
        /// change made through the helper methods shows up the next time the object is serialized.
        /// </summary>
        [JsonProperty(PropertyName = "filter_define")]
        public ListCustomers Customer
        {
            get
            {
                return customerFields;
            }
        }

        public JsonAllCustomers(string name, string lastname, string telephone, string company) : base()
        {
            // Each selection that is not used is set to an empty string, not left null. Only
            // active customers are selected, with company_type "all" so that companies and persons
            // both match.
            customerFields = new ListCustomers()
            {
                tel_1_selection = telephone,
                first_name_selection = name,
                last_name_selection = lastname,
                active_type = "active",
                company_type = "all",
                customer_code_365_selection = "",
                customer_code_secondary_selection = "",
                company_name_selection = company,
                store_code_365_selection = "",
                date_field_1_from = "",
                date_field_1_to = "",
                date_field_2_from = "",
                date_field_2_to = "",
                date_field_3_from = "",
                date_field_3_to = "",
                date_field_4_from = "",
                date_field_4_to = "",
                date_field_5_from = "",
                date_field_5_to = "",
                date_of_birth_from = "",
                date_of_birth_to = "",
                website_selection = "",
                fax_selection = "",
                mobile_selection = "",
                email_selection = "",
                customer_id_selection = "",
                vat_registration_number_selection = "",
                remarks_selection = "",
                address_line_1_selection = "",
                address_line_2_selection = "",
                address_line_3_selection = "",
                agent_code_365_seletion = "",
                credit_limit_amount_from = "",
                credit_limit_amount_to = "",
                categories_1_selection = "",
                categories_2_selection = "",
                contact_first_name_selection = "",
                contact_last_name_selection = "",
                country_code_iso2_selection = "",
                postal_code_selection = "",
                tel_2_selection = "",
                text_field_1_selection = "",
                text_field_2_selection = "",
                text_field_3_selection = "",
                text_field_4_selection = "",
                text_field_5_selection = "",
                town_selection = "",
                default_price_selection = "",
                number_field_1_selection = "",
                number_field_2_selection = "",
                number_field_3_selection = "",
                number_field_4_selection = "",
                number_field_5_selection = "",
                sms_selection = "",
            };

        }

        /// <summary>
        /// Turns the flag into the "Y"/"N" string that the filter holds: true gives "Y" and false
        /// gives "N".
        /// </summary>
        public void SetOnlyCounted(bool onlyCounted)
        {
            customerFields.OnlyCounted = onlyCounted ? "Y" : "N";
        }

        /// <summary>
        /// Moves the filter to the next page in place. Call it between serializations to step
        /// through the pages; calling it twice skips a page.
        /// </summary>
        public void IncreasePageNumber()
        {
            customerFields.PageNumber++;
        }
        /// <summary>
        /// Returns the page size held by the filter. The constructor does not set it, so the value
        /// is whatever ListCustomers starts with.
        /// </summary>
        public int GetPageSize()
        {
            return customerFields.PageSize;
        }
    }
}

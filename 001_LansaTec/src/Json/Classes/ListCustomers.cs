/*
 * Carries the filters for a paged customer list query, with the paging keys inherited from
 * PagingFilters. Every filter is a string property named in the same snake_case form as the
 * JsonProperty keys used elsewhere, so under default serialization each name serves as its own
 * key. No getter substitutes a default, so any filter left unset stays null.
 */
namespace LansaTec.Json.Classes
{
    internal class ListCustomers : PagingFilters
    {
        public string customer_code_365_selection { get; set; }
        public string customer_code_secondary_selection { get; set; }
        public string company_type { get; set; }
        public string company_name_selection { get; set; }
        public string last_name_selection { get; set; }
        public string first_name_selection { get; set; }
        public string store_code_365_selection { get; set; }
        public string active_type { get; set; }
        /// <summary>
        /// Ranges come as _from/_to pairs of strings, so dates are neither parsed nor validated
        /// here. For example, date_of_birth_from = "x" is stored and sent unchanged, and either end
        /// may be left null.
        /// </summary>
        public string date_of_birth_from { get; set; }
        public string date_of_birth_to { get; set; }
        public string tel_1_selection { get; set; }
        public string tel_2_selection { get; set; }
        public string mobile_selection { get; set; }
        public string sms_selection { get; set; }
        public string fax_selection { get; set; }
        public string email_selection { get; set; }
        public string website_selection { get; set; }
        public string categories_1_selection { get; set; }
        public string categories_2_selection { get; set; }
        /// <summary>
        /// The credit limit bounds are strings too, so a range of 100 to 500 is passed as the text
        /// "100" and "500", and nothing checks that the lower bound stays below the upper one.
        /// </summary>
        public string credit_limit_amount_from { get; set; }
        public string credit_limit_amount_to { get; set; }
        public string customer_id_selection { get; set; }
        public string vat_registration_number_selection { get; set; }
        public string remarks_selection { get; set; }
        public string address_line_1_selection { get; set; }
        public string address_line_2_selection { get; set; }
        public string address_line_3_selection { get; set; }
        public string postal_code_selection { get; set; }
        public string town_selection { get; set; }
        public string country_code_iso2_selection { get; set; }
        public string contact_last_name_selection { get; set; }
        public string contact_first_name_selection { get; set; }
        public string default_price_selection { get; set; }
        public string text_field_1_selection { get; set; }
        public string text_field_2_selection { get; set; }
        public string text_field_3_selection { get; set; }
        public string text_field_4_selection { get; set; }
        public string text_field_5_selection { get; set; }
        /// <summary>
        /// The five numbered text, number and date fields follow one pattern: text and number
        /// fields hold one selection each, and date fields hold a from/to pair.
        /// </summary>
        public string number_field_1_selection { get; set; }
        public string number_field_2_selection { get; set; }
        public string number_field_3_selection { get; set; }
        public string number_field_4_selection { get; set; }
        public string number_field_5_selection { get; set; }
        public string date_field_1_from { get; set; }
        public string date_field_1_to { get; set; }
        public string date_field_2_from { get; set; }
        public string date_field_2_to { get; set; }
        public string date_field_3_from { get; set; }
        public string date_field_3_to { get; set; }
        public string date_field_4_from { get; set; }
        public string date_field_4_to { get; set; }
        public string date_field_5_from { get; set; }
        public string date_field_5_to { get; set; }
        /// <summary>
        /// The key is the property name exactly as spelled, so changing the spelling changes the
        /// key that is sent.
        /// </summary>
        public string agent_code_365_seletion { get; set; }
    }
}

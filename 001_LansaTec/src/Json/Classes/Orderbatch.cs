/*
 * Shapes one order as nested plain objects for JSON. A root object holds one invoice header, one
 * table description, and arrays of invoice lines and payments, and each line may hold an array of
 * modifiers. No member carries a JsonProperty attribute, so under the default contract resolver
 * the property names are the keys. Arrays and nested objects stay null until the caller assigns
 * them.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{

    /// <summary>
    /// List Object to generate Json file
    /// </summary>
   internal class Orderbatch
    {
        //To skip the warnings
#pragma warning disable 1591, 1573
        public class Invoice_Header
        {
            public string comments { get; set; }
            public string shopping_cart_code { get; set; }
            public string store_code_365 { get; set; }
            public string station_code_365 { get; set; }
            public string invoice_type { get; set; }
            /// <summary>
            /// Dates are plain strings and are not formatted or converted in this class, so the
            /// caller supplies the exact text to be sent.
            /// </summary>
            public string invoice_date_utc0 { get; set; }
            
            public string agent_code_365 { get; set; }
            public string customer_code_365 { get; set; }
            public string user_code_365 { get; set; }
            public string customer_email { get; set; }
            
            /// <summary>
            /// Totals start at 0.00m; decimal keeps the scale of its literal, so an untouched total
            /// is written as 0.00 rather than 0.
            /// </summary>
            public decimal total_sub { get; set; } = 0.00m;
            public decimal total_discount { get; set; } = 0.00m;
            public decimal total_vat { get; set; } = 0.00m;
            public decimal total_grand { get; set; } = 0.00m;

            public string invoice_delivery_date_utc0 { get; set; }
            public string invoice_additional_discount_type { get; set; }
            /// <summary>
            /// The additional discount percentage and amount are int while the totals are decimal,
            /// so they hold whole numbers only; a 12.5 percent discount cannot be stored here.
            /// </summary>
            public int invoice_additional_discount_percentage { get; set; }
            public int invoice_additional_discount_amount { get; set; }
            public decimal invoice_total_value_after_additional_discount { get; set; }
            
            public string delivery_address_line_1 { get; set; }
            public string delivery_address_line_2 { get; set; }
            public string delivery_address_line_3 { get; set; }
            public string delivery_postal_code { get; set; }
            public string delivery_town { get; set; }
            public string delivery_country_code_iso2 { get; set; }
            public string delivery_country_name { get; set; }
        }
        public class List_Invoice_Details
        {
            public string line_number { get; set; }
            public string item_code_365 { get; set; }
            /// <summary>
            /// line_number and line_quantity are strings, while prices and totals are decimals and
            /// root_line_number is an int. For example, a quantity of 2 is set as "2".
            /// </summary>
            public string line_quantity { get; set; }
            public decimal line_price_incl_vat { get; set; }
            
            public decimal line_total_sub { get; set; } = 0.00m;
            public decimal line_total_discount { get; set; } = 0.00m;
            public decimal line_total_discount_percentage { get; set; } = 0.00m;
            public string line_vat_code_365 { get; set; }
            public decimal line_total_vat { get; set; } = 0.00m;
            public decimal line_total_vat_percentage { get; set; } = 0.00m;
            /// <summary>
            /// line_total_grand and line_price_incl_vat have no initializer, so they default to 0
            /// with no decimal places, unlike the 0.00m totals above.
            /// </summary>
            public decimal line_total_grand { get; set; }
            public string line_notes { get; set; }
            public string line_comments { get; set; }
            public bool is_modifier { get; set; }
            public bool is_subitem { get; set; }           
            public int root_line_number { get; set; }
            public List_Modifiers[] list_modifiers { get; set; }
        }
        public class List_Modifiers
        {
            public string modifier_prefix { get; set; }
            public string modifier_code_365 { get; set; }
            public string modifier_name { get; set; }
        }
        public class List_Invoice_Payments
        {
            public string payment_number { get; set; }
            public string payment_type_code_365 { get; set; }
            public decimal payment_amount { get; set; } = 0.00m;
            public string payment_description { get; set; }
            public string payment_comments { get; set; }
        }
        public class Table_info
        {
            public string table_number { get; set; }
            public int table_id { get; set; }
            public int table_no_person { get; set; }
            public string table_name { get; set; }
            public string table_notes { get; set; }
            public string compartment_name { get; set; }
        }

        /// <summary>
        /// The root holds exactly one header and one table per order but any number of lines and
        /// payments. A null list_invoice_payments and an empty array serialize differently.
        /// </summary>
        public Invoice_Header invoice_header { get; set; }
        public Table_info table { get; set; }
        public List_Invoice_Details[] list_invoice_details { get; set; }
        public List_Invoice_Payments[] list_invoice_payments { get; set; }
    }
}
#pragma warning restore 1591, 1573

/*
 * Plain data holders for an invoice listing: a total count plus an array of invoices. Each invoice
 * has one header, an array of detail lines and an array of payments, and each detail line carries
 * its own array of modifiers. The types hold values only and have no logic or checks. Properties
 * keep their snake_case names as they stand, and any serializer that maps by name depends on them,
 * so renaming one changes that mapping.
 */
namespace LansaTec.Helpers
{
    public class DisplaylastorderClass
    {

        /// <summary>
        /// Stored separately. Nothing here ties it to list_invoices.Length, so the two can differ.
        /// </summary>
        public int total_count_list_invoices { get; set; }

        public List_Invoices[] list_invoices { get; set; }


        public class List_Invoices
        {

            public Invoice_Header invoice_header { get; set; }

            public List_Invoice_Details[] list_invoice_details { get; set; }

            public List_Invoice_Payments[] list_invoice_payments { get; set; }
        }

        public class Invoice_Header
        {

            public string batch_invoice_number_365 { get; set; }

            public string batch_type { get; set; }

            public string invoice_system_status { get; set; }

            public string shopping_cart_code { get; set; }

            /// <summary>
            /// Dates are kept as strings, and parsing and time-zone handling are left to callers.
            /// </summary>
            public string batch_invoice_date_utc0 { get; set; }

            public string store_code_365 { get; set; }

            public string store_name { get; set; }

            public string customer_code_365 { get; set; }

            public string customer_name { get; set; }

            public string customer_email { get; set; }

            public string agent_code_365 { get; set; }

            public string agent_name { get; set; }

            /// <summary>
            /// Header totals are float, so amounts such as 0.10 are not held exactly. Round before
            /// showing or comparing them.
            /// </summary>
            public float total_sub { get; set; }

            public float total_discount { get; set; }

            public float total_vat { get; set; }

            public float total_grand { get; set; }

            public bool is_closed { get; set; }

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

            public int line_number { get; set; }

            public string item_code_365 { get; set; }

            public string item_name { get; set; }

            public float line_quantity { get; set; }

            public float price_excluding_vat { get; set; }

            public float price_including_vat { get; set; }

            public float line_total_sub { get; set; }

            public float line_total_discount { get; set; }

            public float line_total_discount_percentage { get; set; }

            public float line_total_vat { get; set; }

            public float line_total_vat_percentage { get; set; }

            public float line_total_grand { get; set; }

            public string line_id_365 { get; set; }

            /// <summary>
            /// These are plain fields. The type enforces no link between a modifier line and the
            /// line its root_line_item_id names.
            /// </summary>
            public bool is_modifier { get; set; }

            public string line_item_id { get; set; }

            public string root_line_item_id { get; set; }

            public bool line_is_closed { get; set; }

            public List_Modifiers[] list_modifiers { get; set; }
        }

        public class List_Modifiers
        {

            public string modifier_prefix { get; set; }

            public string modifier_code_365 { get; set; }

            public string modifier_name { get; set; }

            /// <summary>
            /// charge_amount is text, while vat_value is decimal, so callers must parse the charge
            /// before doing any arithmetic with it.
            /// </summary>
            public string charge_amount { get; set; }

            public string vat_code_365 { get; set; }

            public decimal vat_value { get; set; }

            public string item_code_365 { get; set; }
        }

        public class List_Invoice_Payments
        {

            public string payment_code_365 { get; set; }

            public string payment_type_code_365 { get; set; }

            /// <summary>
            /// Payment amounts are float, like the header totals, while the payment dates below are
            /// strings.
            /// </summary>
            public float payment_amount { get; set; }

            public string payment_date_local { get; set; }

            public string payment_description { get; set; }

            public string payment_comments { get; set; }

            public string payment_cheque_date { get; set; }

        }
    }
}

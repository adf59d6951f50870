/*
 * Shapes a smaller JSON body than Orderbatch: a batch invoice number, a table id, and an array of
 * invoice lines with optional modifiers, with no header, table details or payments.
 */
using Newtonsoft.Json;

namespace LansaTec.Json.Classes
{

    /// <summary>
    /// List Object to generate Json file
    /// </summary>
    internal class OrderbatchAdd
    {
        //To skip the warnings
#pragma warning disable 1591, 1573
        public class List_Invoice_Details
        {
            /// <summary>
            /// These nested types repeat Orderbatch's line and modifier shapes as separate classes,
            /// so an Orderbatch line cannot be assigned here and must be copied field by field.
            /// </summary>
            public string line_number { get; set; }
            public string item_code_365 { get; set; }
            public string line_quantity { get; set; }
            public decimal line_price_incl_vat { get; set; }

            public decimal line_total_sub { get; set; } = 0.00m;
            public decimal line_total_discount { get; set; } = 0.00m;
            public decimal line_total_discount_percentage { get; set; } = 0.00m;
            public string line_vat_code_365 { get; set; }
            public decimal line_total_vat { get; set; } = 0.00m;
            public decimal line_total_vat_percentage { get; set; } = 0.00m;
            public decimal line_total_grand { get; set; }
            public string line_notes { get; set; }
            public string line_comments { get; set; }
            public bool is_subitem { get; set; }
            public bool is_modifier { get; set; }
            public int root_line_number { get; set; }
            public List_Modifiers[] list_modifiers { get; set; }
        }
        public class List_Modifiers
        {
            public string modifier_prefix { get; set; }
            public string modifier_code_365 { get; set; }
            public string modifier_name { get; set; }
        }
        public string batch_invoice_number_365 { get; set; }
        /// <summary>
        /// table_id is a string here but an int in Orderbatch.Table_info, so an int id must be
        /// converted to text for this body.
        /// </summary>
        public string table_id { get; set; }
        public List_Invoice_Details[] list_invoice_details { get; set; }
    }
}
    #pragma warning restore 1591, 1573

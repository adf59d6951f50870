/*
 * Models an invoice-by-table response: a batch invoice made of a header, an array of detail lines
 * and an array of payments. Each detail line can carry its own list of modifiers. The header also
 * has its own Details list, which sits beside the batch's list_invoice_details array and is not
 * filled from it in this file. Numeric fields mix float, decimal and string types, so callers must
 * convert them before doing arithmetic.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;


namespace LansaTec.Classes.ApiClasses
{
    internal class InvoiceByTable : NewApiResponse
    {

        public Batch_invoice batch_invoice { get; set; }
        // Child Classes
        public class Batch_invoice
        {
            public Invoice_Header invoice_header { get; set; }
            public List_Invoice_Details[] list_invoice_details { get; set; }
            public List_Invoice_Payments[] list_invoice_payments { get; set; }
        }

        /// <summary>
        /// The attribute makes PropertyChanged.Fody add INotifyPropertyChanged and raise
        /// PropertyChanged in each auto-property setter, so fields such as Rotation or isVisible
        /// can drive bound UI. The other classes in this file lack it and raise no change events.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class Invoice_Header
        {
            public string batch_invoice_number_365 { get; set; }
            public int Rotation { get; set; }
            public string batch_type { get; set; }
            public bool isVisible { get; set; }
            public string invoice_system_status { get; set; }
            public string shopping_cart_code { get; set; }
            public string batch_invoice_date_utc0 { get; set; }
            public string store_code_365 { get; set; }
            public string store_name { get; set; }
            public string customer_code_365 { get; set; }
            public string customer_name { get; set; }
            public string customer_email { get; set; }
            public string agent_code_365 { get; set; }
            public string agent_name { get; set; }
            public float total_sub { get; set; }
            public float total_discount { get; set; }
            public float total_vat { get; set; }
            /// <summary>
            /// total_grand is a string here, unlike the float totals above it and unlike
            /// HeaderBatch.total_grand, so it must be parsed before any sum.
            /// </summary>
            public string total_grand { get; set; }
            public string comments { get; set; }
            public Boolean is_closed { get; set; }
            public string table_number { get; set; }
            public int table_id { get; set; }
            public string table_number_person { get; set; }
            public string table_notes { get; set; }
            public string delivery_address_line_1 { get; set; }
            public string delivery_address_line_2 { get; set; }
            public string delivery_address_line_3 { get; set; }
            public string delivery_postal_code { get; set; }
            public string delivery_town { get; set; }
            public string delivery_country_code_iso2 { get; set; }
            public string delivery_country_name { get; set; }
            /// <summary>
            /// Details binds only if the JSON has a key matching its name; otherwise it stays null
            /// until code sets it.
            /// </summary>
            public List<List_Invoice_Details> Details { get; set; }
        }

        public class List_Invoice_Details
        {
            public int line_number { get; set; }
            public string item_code_365 { get; set; }
            public string item_name { get; set; }
            public bool RemoveZero { get; set; }
            public string line_notes { get; set; }
            public float line_quantity { get; set; }
            public float price_excluding_vat { get; set; }
            /// <summary>
            /// Prices including VAT and the grand total arrive as strings, the net price and the
            /// sub and discount totals as float, and line_total_vat as decimal, so line arithmetic
            /// needs conversions between all three.
            /// </summary>
            public string price_including_vat { get; set; }
            public float line_total_sub { get; set; }
            public float line_total_discount { get; set; }
            public float line_total_discount_percentage { get; set; }
            public decimal line_total_vat { get; set; }
            public float line_total_vat_percentage { get; set; }
            public string line_total_grand { get; set; }
            public string line_id_365 { get; set; }
            public Boolean is_modifier { get; set; }
            public Boolean is_subitem { get; set; }
            public string line_item_id { get; set; }
            public string root_line_item_id { get; set; }
            public Boolean line_is_closed { get; set; }
            public string line_comments { get; set; }
            public Boolean ShowComment { get; set; }
            public string status_code_365 { get; set; }
            public string status_name { get; set; }
            public string status_html { get; set; }
            /// <summary>
            /// Defaults to false, so a line whose JSON has no rejected key counts as not rejected.
            /// </summary>
            public Boolean rejected { get; set; } = false;
            /// <summary>
            /// Read-only negation of rejected. Newtonsoft.Json writes it out on serialization but
            /// cannot set it, so it always mirrors rejected.
            /// </summary>
            public Boolean rejectedOpisite { get { return !rejected; } }
            public List<List_Modifiers> list_modifiers { get; set; }
        }

        public class List_Modifiers
        {
            public string modifier_prefix { get; set; }
            public string modifier_code_365 { get; set; }
            public bool RemoveZeroModifier { get; set; }
            public string modifier_name { get; set; }
            /// <summary>
            /// charge_amount is a string here, while List_Modifier in GroupModifiers holds it as
            /// float.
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
            public float payment_amount { get; set; }
            /// <summary>
            /// Payment dates are kept as raw strings and are not parsed here.
            /// </summary>
            public string payment_date_local { get; set; }
            public string payment_description { get; set; }
            public string payment_comments { get; set; }
            public string payment_cheque_date { get; set; }
        }
    }
}

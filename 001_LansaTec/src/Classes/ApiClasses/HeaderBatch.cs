/*
 * Holds the header of a batch invoice: its number, type, status, date, store, customer, agent,
 * totals, closed flag and delivery address. It has no base class and no nested types, so it
 * carries only these flat fields.
 */
using System;
namespace LansaTec.Classes.ApiClasses
{
    internal class HeaderBatch
    {
        public string batch_invoice_number_365 { get; set; }
        public string batch_type { get; set; }
        public string invoice_system_status { get; set; }
        public string shopping_cart_code { get; set; }
        /// <summary>
        /// The date is kept as a raw string and nothing here parses it, so callers must parse it
        /// before comparing or formatting it.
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
        /// All four totals are float here.
        /// </summary>
        public float total_sub { get; set; }
        public float total_discount { get; set; }
        public float total_vat { get; set; }
        public float total_grand { get; set; }
        public Boolean is_closed { get; set; }
        public string delivery_address_line_1 { get; set; }
        public string delivery_address_line_2 { get; set; }
        public string delivery_address_line_3 { get; set; }
        public string delivery_postal_code { get; set; }
        public string delivery_town { get; set; }
        public string delivery_country_code_iso2 { get; set; }
        public string delivery_country_name { get; set; }
    }
}

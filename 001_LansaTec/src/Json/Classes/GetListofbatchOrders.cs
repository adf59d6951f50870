/*
 * Gives the filter for listing batch invoices: page number and size, a count-only switch,
 * selections by type, status, customer, store, station and table, a UTC date range and a sort
 * order. All the names are snake_case and have no attributes, so they serialize as written.
 */
namespace LansaTec.Json.Classes
{
    class GetListofbatchOrders
    {
        public int page_number { get; set; }
        public int page_size { get; set; }
        /// <summary>
        /// A string flag, filled with "N" by the builder and not a bool.
        /// </summary>
        public string only_counted { get; set; }
        public string invoice_type { get; set; }
        public string invoice_system_status { get; set; }
        public string invoice_customer_selection { get; set; }
        public string shopping_cart_code_selection { get; set; }
        public string invoice_365_code_selection { get; set; }
        public string invoice_customer_email_selection { get; set; }
        public string invoice_customer_mobile_number_selection { get; set; }
        public string invoice_store_selection { get; set; }
        public string invoice_station_selection { get; set; }
        public string table_id_365_selection { get; set; }
        /// <summary>
        /// The date bounds are strings. An empty string means that bound is not set.
        /// </summary>
        public string from_invoice_date_utc0 { get; set; }
        public string to_invoice_date_utc0 { get; set; }
        public string sorting_by { get; set; }
        public string sorting_type { get; set; }
    }
}

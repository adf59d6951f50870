/*
 * Builds a query for invoices of type "I", filtered by the caller's customer, status, table,
 * station and store. It always asks for page 1 with 100 rows, sorted by ValueDateTime in
 * descending order. The other selections and both dates are empty strings.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonListofBatchOrders : JsonStandard
    {

        /// <summary>
        /// Has a public setter, unlike most builders here, so a caller can replace the whole filter
        /// after construction.
        /// </summary>
        [JsonProperty(PropertyName = "filter_define")]
        public GetListofbatchOrders ListOrderbatch
        {
            get; set;
        }

        public JsonListofBatchOrders(string customercode, string status, string table, string station, string store) : base()
        {
            // The arguments are passed on unchanged. Only the five caller values differ between
            // requests.
            ListOrderbatch = new GetListofbatchOrders()
            {
                page_number = 1,
                page_size = 100,
                only_counted = "N",
                invoice_type = "I",
                invoice_system_status = status,
                invoice_customer_selection = customercode,
                shopping_cart_code_selection = "",
                invoice_365_code_selection = "",
                invoice_store_selection = store,
                invoice_station_selection = station,
                table_id_365_selection = table,
                invoice_customer_email_selection = "",
                invoice_customer_mobile_number_selection = "",
                from_invoice_date_utc0 = "",
                to_invoice_date_utc0 = "",
                sorting_by = "ValueDateTime",
                sorting_type = "descending"
            };
        }
    }
}

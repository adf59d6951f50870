/*
 * Builds the body that adds detail lines to an existing batch invoice, identified by its code and
 * table id, under "batch_invoice", with the token from JsonStandard.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonOrderbatchADD : JsonStandard
    {
        [JsonProperty(PropertyName = "batch_invoice")]
        public OrderbatchAdd Order { get; set; }

        public JsonOrderbatchADD(string invoicecode, string tableid, OrderbatchAdd.List_Invoice_Details[] details) : base()
        {
            Order = new OrderbatchAdd()
            {
                batch_invoice_number_365 = invoicecode,
                table_id = tableid,
                list_invoice_details = details

            };
        }
    }
}

/*
 * Builds the body that creates a batch invoice. The header, details, payments and table info are
 * placed under "batch_invoice" as references, and JsonStandard adds the token.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonOrderbatch : JsonStandard
    {
        [JsonProperty(PropertyName = "batch_invoice")]
        public Orderbatch Order { get; set; }

        public JsonOrderbatch(Orderbatch.Invoice_Header header, Orderbatch.List_Invoice_Details[] details, Orderbatch.List_Invoice_Payments[] payment, Orderbatch.Table_info table_Info) : base()
        {
            // The arrays are not copied. Changes made to them after construction appear when the
            // object is serialized.
            Order = new Orderbatch()
            {
                table = table_Info,
                invoice_header = header,
                list_invoice_details = details,
                list_invoice_payments = payment                               
            };
        }
    }
}

/*
 * Builds the request that closes a batch invoice: the batch code and its payments go under
 * "batch_invoice", and JsonStandard adds the token.
 */
using System.Collections.Generic;
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonCloseBatch : JsonStandard
    {
        [JsonProperty(PropertyName = "batch_invoice")]
        public CloseBatch Closeorder { get; set; }

        public JsonCloseBatch(string batch, List<CloseBatch.List_Invoice_Payments> info) : base()
        {
            // List.ToArray copies the payments. Changes made to the caller's list after
            // construction do not reach the request. A null list throws here.
            Closeorder = new CloseBatch()
            {
                batch_invoice_code_365 = batch,
                list_invoice_payments = info.ToArray()
            };
        }
    }
}

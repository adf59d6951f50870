/*
 * Models a request that closes a batch invoice and lists its payments. None of the members has a
 * JsonProperty attribute, so the snake_case C# names are the JSON keys.
 */
namespace LansaTec.Json.Classes
{
    class CloseBatch
    {
        public string batch_invoice_code_365 { get; set; }
        public List_Invoice_Payments[] list_invoice_payments { get; set; }

        public class List_Invoice_Payments
        {
            public string payment_number { get; set; }
            public string payment_type_code_365 { get; set; }
            /// <summary>
            /// A decimal, so the amount keeps exact base-10 digits and is not rounded to a binary
            /// floating-point value.
            /// </summary>
            public decimal payment_amount { get; set; }
            public string payment_description { get; set; }
            public string payment_comments { get; set; }
        }
    }
}

/*
 * Extends HeadersReponse with one InvoiceByTable.Batch_invoice, named batchinvoice.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class BatchByTableResposne : HeadersReponse
    {
        public InvoiceByTable.Batch_invoice batchinvoice { get; set; }
    }
}

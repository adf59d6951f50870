/*
 * HeadersReponse result holding an array of ListofBatchOrder.List_Invoices entries.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class LastOrdersResponse : HeadersReponse
    {
        public ListofBatchOrder.List_Invoices[] _lastOrders { get; set; }
    }
}

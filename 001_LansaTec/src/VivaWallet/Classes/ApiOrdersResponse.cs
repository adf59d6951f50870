/*
 * Result of order creation; the order code is kept as an untyped object.
 */
using LansaTec.VivaWallet.Json.Creators;

namespace LansaTec.VivaWallet.Classes
{
    class ApiOrdersResponse : VivaResponse
    {
        public object OrderCode { get; set; }
    }
}

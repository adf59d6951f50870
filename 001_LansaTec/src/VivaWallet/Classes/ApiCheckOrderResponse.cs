/*
 * Holds an order's details from the status lookup. VivaTools.GetOrder copies only RequestAmount
 * and StateId from it, plus the inherited ErrorCode, ErrorText and Success.
 */
using System;

namespace LansaTec.VivaWallet.Classes
{
    class ApiCheckOrderResponse : VivaResponse
    {
        public long OrderCode { get; set; }
        public string SourceCode { get; set; }
        public object[] Tags { get; set; }
        public float TipAmount { get; set; }
        public string RequestLang { get; set; }
        public string MerchantTrns { get; set; }
        public string CustomerTrns { get; set; }
        public int MaxInstallments { get; set; }
        public float RequestAmount { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int StateId { get; set; }
    }
}

/*
 * Plain data shape for an order request. Its camelCase property names match ApiiOrdersCreator's
 * one for one, so both serialize to the same JSON field names.
 */
namespace LansaTec.VivaWallet.Json.Classes
{
    public class ApiOrders
    {
        public string email { get; set; }
        public string phone { get; set; }
        public string fullName { get; set; }
        public int paymentTimeOut { get; set; }
        public string requestLang { get; set; }
        public int maxInstallments { get; set; }
        public bool allowRecurring { get; set; }
        public bool isPreAuth { get; set; }
        public int amount { get; set; }
        public string merchantTrns { get; set; }
        public string customerTrns { get; set; }
    }
}

/*
 * Builds the order-creation request body. The constructor copies its eleven arguments into
 * same-named camelCase properties. VivaTools.PostOrder serializes the object with Json.NET into
 * the string that VivaApiHelper.PostOrder sends.
 */
using LansaTec.VivaWallet.Json.Classes;
using LansaTec.VivaWallet.Static;

namespace LansaTec.VivaWallet.Json.Creators
{
    public class ApiiOrdersCreator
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


        /// <summary>
        /// Arguments are taken by position and copied without checks. Swapping two arguments of the
        /// same type, such as Merchtrns and Custtrns, still compiles and sends the values in each
        /// other's fields.
        /// </summary>
        public ApiiOrdersCreator(string Email, string Phone, string Fullname, int PaymentTimeout, string Lang, int maxInstalments, bool allowrecurring, bool Ispreauth, int Amount, string Merchtrns, string Custtrns)
        {
            email = Email;
            phone = Phone;
            fullName = Fullname;
            paymentTimeOut = PaymentTimeout;
            requestLang = Lang;
            maxInstallments = maxInstalments;
            allowRecurring = allowrecurring;
            isPreAuth = Ispreauth;
            amount = Amount;
            merchantTrns = Merchtrns;
            customerTrns = Custtrns;
        }
    }
}

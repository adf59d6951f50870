/*
 * Describes a card payment on a document with the amount paid, a note and a brand, plus a nested
 * CardToken holding the card number, expiry, CVV, reference, state and response text.
 */
using Xamarin.Essentials;

namespace LansaTec.Classes.ApiClasses
{
    public partial class DocumentCard
    {
        public CardToken card_token { get; set; }
        public string amount_paid { get; set; }
        public string note { get; set; }
        public string Brand { get; set; }
    }
    public partial class CardToken
    {
        public string card_number { get; set; }
        public string card_expiration_date { get; set; }
        public string card_cvv { get; set; }
        public string card_reference { get; set; }
        public string card_state { get; set; }
        public string response { get; set; }
    }
}

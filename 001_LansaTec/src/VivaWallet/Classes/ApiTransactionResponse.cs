/*
 * Result of the transaction lookup, listing the transactions for one order code.
 */
namespace LansaTec.VivaWallet.Classes
{
    class ApiTransactionResponse : VivaResponse
    {
        public Transaction[] Transactions { get; set; }
    }
}

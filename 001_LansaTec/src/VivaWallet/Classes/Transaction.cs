/*
 * Plain data holders with public get/set properties and no logic: a Transaction groups its own
 * fields with nested Order, Payment, Transactiontype and Creditcard objects, and Creditcard in
 * turn nests a Cardtype. VivaResponse separately carries an error code, error text, timestamp and
 * success flag.
 */
using System;

namespace LansaTec.VivaWallet.Classes{
    public class Transaction{
        public float Fee { get; set; }
        public string BankId { get; set; }
        /// <summary>
        /// Typed as object, so any value or null fits, and readers must check its runtime type
        /// before using it; the same holds for the other object-typed members.
        /// </summary>
        public object ParentId { get; set; }
        public bool Switching { get; set; }
        public float Amount { get; set; }
        public string StatusId { get; set; }
        public string ChannelId { get; set; }
        public string MerchantId { get; set; }
        public object ResellerId { get; set; }
        public DateTime InsDate { get; set; }
        public object CreatedBy { get; set; }
        public float TipAmount { get; set; }
        public string SourceCode { get; set; }
        public string TransactionId { get; set; }
        public float Commission { get; set; }
        public string PanEntryMode { get; set; }
        public string MerchantTrns { get; set; }
        public string CustomerTrns { get; set; }
        public bool IsManualRefund { get; set; }
        public object TargetPersonId { get; set; }
        public bool AcquirerApproved { get; set; }
        public int SourceTerminalId { get; set; }
        public string AuthorizationId { get; set; }
        public int TotalInstallments { get; set; }
        public int CurrentInstallment { get; set; }
        public object ClearanceDate { get; set; }
        public object ResellerSourceCode { get; set; }
        public string RetrievalReferenceNumber { get; set; }
        /// <summary>
        /// Reference-typed members such as this stay null until assigned, so callers walking
        /// Transaction.Order or CreditCard.CardType need null checks.
        /// </summary>
        public Order Order { get; set; }
        public Payment Payment { get; set; }
        public Transactiontype TransactionType { get; set; }
        public Creditcard CreditCard { get; set; }
    }

    public class Order{
        public long OrderCode { get; set; }
        public string ChannelId { get; set; }
        public object ResellerId { get; set; }
        public string SourceCode { get; set; }
        /// <summary>
        /// Tags is an untyped array and is null, not empty, until set.
        /// </summary>
        public object[] Tags { get; set; }
        public string RequestLang { get; set; }
        public object ResellerSourceCode { get; set; }
    }

    public class Payment{
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ChannelId { get; set; }
        public string FullName { get; set; }
        public int Installments { get; set; }
        public bool RecurringSupport { get; set; }
    }

    public class Transactiontype{
        public string Name { get; set; }
        public int TransactionTypeId { get; set; }
    }

    public class Creditcard{
        public string Token { get; set; }
        public string Number { get; set; }
        public string CountryCode { get; set; }
        public string IssuingBank { get; set; }
        public string CardHolderName { get; set; }
        /// <summary>
        /// Being a DateTime, this defaults to DateTime.MinValue rather than null when left
        /// unassigned.
        /// </summary>
        public DateTime ExpirationDate { get; set; }
        public Cardtype CardType { get; set; }
    }

    public class Cardtype{
        public string Name { get; set; }
        public int CardTypeId { get; set; }
    }

    /// <summary>
    /// With no access modifier this class is internal, so only code in the same assembly can use
    /// it, unlike the public classes above.
    /// </summary>
    class VivaResponse{
        public int ErrorCode { get; set; }
        public string ErrorText { get; set; }
        public DateTime TimeStamp { get; set; }
        public object CorrelationId { get; set; }
        public int EventId { get; set; }
        /// <summary>
        /// Nothing here ties Success to ErrorCode or ErrorText, so each value is only what was
        /// assigned to it.
        /// </summary>
        public bool Success { get; set; }
    }
}

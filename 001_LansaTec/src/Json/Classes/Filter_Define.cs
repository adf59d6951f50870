namespace LansaTec.Json.Classes
{
    /// <summary>
    /// Class which object contain Filter Fileds
    /// </summary>
    internal class Filter_Define : PagingFilters
    {
        /// <summary>
        /// Which page you want to load
        /// </summary>
        public int page_number { get; set; }
        /// <summary>
        /// Count of records on page
        /// </summary>
        public int page_size { get; set; }
        /// <summary>
        /// show only count of records
        /// </summary>
        public string only_counted { get; set; }

        /// <summary>
        /// <see cref="InvoiceType"/>
        /// </summary>
        public string orders_type { get; set; }
        /// <summary>
        /// <see cref="GroupOrders"/> Name
        /// </summary>
        public string orders_customer_selection { get; set; }
        /// <summary>
        /// <see cref="FilterOrderStatus"/> Filter Order Status
        /// </summary>
        public string orders_status_selection { get; set; }
        /// <summary>
        /// <see cref="FilterOrdersPaymentTerm"/> Filter Order Payment Term
        /// </summary>
        public string orders_payment_term_selection { get; set; }
        /// <summary>
        /// <see cref="FilterOrdersDeliveryTerm"/> Filter Order Delivery Term
        /// </summary>
        public string orders_delivery_term_selection { get; set; }
        /// <summary>
        /// These plain properties have no default, so any that are unset are serialized as null.
        /// </summary>
        public string shopping_cart_code_selection { get; set; }
        public string orders_customer_email_selection { get; set; }
        public string items_selection { get; set; }
        /// <summary>
        /// The date bounds are plain strings and nothing here checks their format.
        /// </summary>
        public string from_date { get; set; }
        public string to_date { get; set; }
    }
}

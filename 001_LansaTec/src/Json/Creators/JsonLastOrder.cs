/*
 * Builds a completed-orders query under "filter_define", plus the token from JsonStandard. It
 * takes no parameters, so every instance asks for the same thing: page 1, five orders, a fixed
 * customer selection value, and empty strings for the other selections and both dates.
 */
using LansaTec.Json.Classes;
using Newtonsoft.Json;

namespace LansaTec.Json.Creators
{
    class JsonLastOrder: JsonStandard
    {
        Filter_Define lastordersField
        {
            get; set;
        }
  
        [JsonProperty(PropertyName = "filter_define")]
        public Filter_Define lastorders
        {
            get
            {
                return lastordersField;
            }
        }

        /// <summary>
        /// The customer selection is fixed here and not supplied by the caller, so the query does
        /// not change with the logged-in user.
        /// </summary>
        public JsonLastOrder() : base()
        {
            lastordersField = new Filter_Define()
            {
                page_number = 1,
                page_size = 5,
                only_counted = "N",
                orders_type = "completed",
                orders_customer_selection = "00100611",
                orders_status_selection = "",
                orders_payment_term_selection = "",
                orders_delivery_term_selection = "",
                shopping_cart_code_selection = "",
                orders_customer_email_selection = "",
                items_selection = "",
                from_date = "",
                to_date = ""
            };
        }

        
    }
}

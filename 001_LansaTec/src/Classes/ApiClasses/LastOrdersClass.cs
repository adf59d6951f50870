/*
 * Models a response holding a count and an array of past orders, each made of one header, its line
 * details and its payments. No renaming attributes are used, so the property names as written are
 * the field names that bind. Dates stay as raw strings and amounts are floats throughout.
 */
using SQLite;

namespace LansaTec.Classes.ApiClasses
{
    /// <summary>
    /// total_count_list_orders is a value separate from list_orders, so it need not equal
    /// list_orders.Length; code that needs the item count in hand should use the array.
    /// </summary>
    class LastOrdersClass: NewApiResponse
    {
        public int total_count_list_orders { get; set; }
        public List_Orders[] list_orders { get; set; }


    }

    public class List_Orders
    {

        public Order_Header order_header { get; set; }
        public List_Order_Details[] list_order_details { get; set; }
        public List_Order_Payments[] list_order_payments { get; set; }
    }
    public class Order_Header
    {
        public string shopping_cart_code { get; set; }
        public string order_code_365 { get; set; }
        public string order_date_local { get; set; }
        public string order_date_utc0 { get; set; }
        public string order_date_deliverby_utc0 { get; set; }
        public string customer_code_365 { get; set; }
        public string customer_email { get; set; }
        public string customer_name { get; set; }
        /// <summary>
        /// These totals are float, so sums rebuilt from line values can differ from total_grand in
        /// the last digits; compare them with a tolerance.
        /// </summary>
        public float total_sub { get; set; }
        public float total_discount { get; set; }
        public float total_vat { get; set; }
        public float total_grand { get; set; }
        public string comments { get; set; }
        public string delivery_address_line_1 { get; set; }
        public string delivery_address_line_2 { get; set; }
        public string delivery_address_line_3 { get; set; }
        public string delivery_postal_code { get; set; }
        public string delivery_town { get; set; }
        public string delivery_country_code_iso2 { get; set; }
        public string delivery_country_name { get; set; }
        public string payment_term_code_365 { get; set; }
        public string delivery_term_code_365 { get; set; }
        public string order_status_code_365 { get; set; }
        public string order_status_name { get; set; }

        public bool order_is_in_pending { get; set; }

    }

    public class List_Order_Details
    {
        /// <summary>
        /// These are sqlite-net attributes. When rows are inserted into a SQLite table, the
        /// database assigns Id, so a new object holds 0 until then. Id is separate from both
        /// line_number and line_id_365.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }    
        public int line_number { get; set; }
        public string item_code_365 { get; set; }
        public string item_name { get; set; }
        public float line_quantity_ordered { get; set; }
        public float line_quantity_returned { get; set; }
        public float line_quantity_sold { get; set; }
        public float line_quantity_extra_sold { get; set; }
        public float line_total_sub { get; set; }
        public float line_total_discount { get; set; }
        public float line_total_discount_percentage { get; set; }
        public float line_total_vat { get; set; }
        public float line_total_vat_percentage { get; set; }
        public float line_total_grand { get; set; }
        public string line_id_365 { get; set; }
    }

    public class List_Order_Payments
    {
        public string payment_code_365 { get; set; }
        public string payment_type_code_365 { get; set; }
        public float payment_amount { get; set; }
        public string payment_date_local { get; set; }
        public string payment_description { get; set; }
        public string payment_comments { get; set; }
        public string payment_cheque_date { get; set; }
    }

}

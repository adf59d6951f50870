/*
 * Describes the shape of an invoice list response as plain typed classes. The outer
 * ListofBatchOrder extends NewApiResponse with a count and an array of List_Invoices entries. Each
 * entry pairs one Invoice_Header with arrays of detail lines and payments, and each detail line
 * can hold a list of List_Modifiers. Apart from one computed property, nothing here validates,
 * converts or links values, so callers read and set the fields directly.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace LansaTec.Classes.ApiClasses
{
    internal class ListofBatchOrder : NewApiResponse
    {
        /// <summary>
        /// Stored separately from list_invoices and never computed from its length, so the two
        /// values need not agree.
        /// </summary>
        public int total_count_list_invoices { get; set; }
        public List_Invoices[] list_invoices { get; set; }

        /// <summary>
        /// One invoice entry: a single header together with its own detail lines and payments.
        /// </summary>
        public class List_Invoices
		{
			public Invoice_Header invoice_header { get; set; }
			public List_Invoice_Details[] list_invoice_details { get; set; }
			public List_Invoice_Payments[] list_invoice_payments { get; set; }
		}

        public class Invoice_Header : INotifyPropertyChanged
        {
			//each item will have the following structure
			public string batch_invoice_number_365 { get; set; }
			public int Rotation { get; set; }
			public string batch_type { get; set; }
			public bool isVisible { get; set; }
			public string invoice_system_status { get; set; }
			public string shopping_cart_code { get; set; }
			public string batch_invoice_date_utc0 { get; set; }
			public string store_code_365 { get; set; }
			public string store_name { get; set; }
			public string customer_code_365 { get; set; }
			public string customer_name { get; set; }
			public string customer_email { get; set; }
			public string agent_code_365 { get; set; }
			public string agent_name { get; set; }
			public float total_sub { get; set; }
			public float total_discount { get; set; }
			public float total_vat { get; set; }
			/// <summary>
			/// Held as a string while total_sub, total_discount and total_vat are floats, so totals
			/// must be parsed before any arithmetic.
			/// </summary>
			public string total_grand { get; set; }
			public string comments { get; set; }
			public bool is_closed { get; set; }
			public string table_number { get; set; }
			public int table_id { get; set; }
			public string table_number_person { get; set; }
			public string table_notes { get; set; }
			public string delivery_address_line_1 { get; set; }
			public string delivery_address_line_2 { get; set; }
			public string delivery_address_line_3 { get; set; }
			public string delivery_postal_code { get; set; }
			public string delivery_town { get; set; }
			public string delivery_country_code_iso2 { get; set; }
			public string delivery_country_name { get; set; }
			/// <summary>
			/// A List separate from the list_invoice_details array in List_Invoices; no code here
			/// copies one into the other.
			/// </summary>
			public List<List_Invoice_Details> Details { get; set; }

			public event PropertyChangedEventHandler PropertyChanged;
        }

        public class List_Invoice_Details
        {
			public int line_number { get; set; }
			public string item_code_365 { get; set; }
			public string item_name { get; set; }
			public bool RemoveZero { get; set; }
			public string line_notes { get; set; }
			public float line_quantity { get; set; }
			public float price_excluding_vat { get; set; }
			/// <summary>
			/// The including-VAT price is a string while price_excluding_vat is a float, so
			/// comparing them needs a parse first.
			/// </summary>
			public string price_including_vat { get; set; }
			public float line_total_sub { get; set; }
			public float line_total_discount { get; set; }
			public float line_total_discount_percentage { get; set; }
			/// <summary>
			/// The only decimal amount on the line; combining it with the float fields needs an
			/// explicit conversion.
			/// </summary>
			public decimal line_total_vat { get; set; }
			public float line_total_vat_percentage { get; set; }
			public string line_total_grand { get; set; }
			public string line_id_365 { get; set; }
			public bool is_modifier { get; set; }
			public bool is_subitem { get; set; }
			public string line_item_id { get; set; }
			public string root_line_item_id { get; set; }
			public bool line_is_closed { get; set; }
			public string line_comments { get; set; }
			public bool ShowComment { get; set; }
			public string status_code_365 { get; set; }
			public string status_name { get; set; }
			public string status_html { get; set; }
			public bool rejected { get; set; }
			/// <summary>
			/// Typed as Xamarin.Forms.Color, which ties this data class to the Xamarin.Forms
			/// library.
			/// </summary>
			public Xamarin.Forms.Color color { get; set; }
			/// <summary>
			/// Read-only and recomputed on every read from rejected, for example rejected true
			/// gives false, so it cannot drift from rejected.
			/// </summary>
			public bool rejectedOpisite
			{
				get
				{
					return !rejected;
				}
			}

			/// <summary>
			/// Modifiers attached to this detail line; null unless something assigns the list.
			/// </summary>
			public List<List_Modifiers> list_modifiers { get; set; }

        }
        public class List_Modifiers
        {
            public string modifier_prefix { get; set; }
            public string modifier_code_365 { get; set; }
            public bool RemoveZeroModifier { get; set; }
            public string modifier_name { get; set; }
            public string charge_amount { get; set; }
            public string vat_code_365 { get; set; }
            public decimal vat_value { get; set; }
            public string item_code_365 { get; set; }
        }
        /// <summary>
        /// One payment on the invoice; the dates are kept as strings, not parsed into date types.
        /// </summary>
        public class List_Invoice_Payments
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
}

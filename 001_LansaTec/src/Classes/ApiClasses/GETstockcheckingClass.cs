/*
 * Describes a stock-check response: a count plus an array of items, each broken down by color and
 * size with overall totals and a per-store array of stock figures. ShowStockModel pairs one
 * color's name and code with a list of those same item records, so items can be held grouped by
 * color.
 */
using System;
namespace LansaTec.Classes.ApiClasses
{
internal class GETstockcheckingClass : NewApiResponse
    {
        public int total_items { get; set; }
        public List_Items_Stock[] list_items_stock { get; set; }
        
        // Child Classes
        public class List_Items_Stock
        {
            public string item_code_365 { get; set; }
            public string item_name { get; set; }
            public string color_code_365 { get; set; }
            public string color_name { get; set; }
            public string color_html { get; set; }
            public string size_code_365 { get; set; }
            public string size_name { get; set; }
            public string size_name_invoice { get; set; }
            /// <summary>
            /// Totals are float, so quantities may be fractional and sums across stores can carry
            /// float rounding.
            /// </summary>
            public float total_stock { get; set; }
            public float total_stock_reserved { get; set; }
            public float total_stock_ordered { get; set; }
            public List_Stock_Store[] list_stock_store { get; set; }
        }

        public class List_Stock_Store
        {
            public string store_code_365 { get; set; }
            public string store_name { get; set; }
            public Boolean store_active { get; set; }
            public float stock { get; set; }
            public float stock_on_transfer { get; set; }
            public float stock_reserved { get; set; }
            public float stock_ordered { get; set; }
        }

        public class ShowStockModel
        {
            public string ColorName {get;set;}
            public string ColorCode {get;set;}
            /// <summary>
            /// A List rather than an array, so entries can be added after construction.
            /// </summary>
            public System.Collections.Generic.List<List_Items_Stock> stock { get; set; }
        }
    }
}

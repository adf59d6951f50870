/*
 * HeadersReponse result with List_Items_Stock entries from GETstockcheckingClass and a total_items
 * count.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class StockcheckingResponse : HeadersReponse
    {
        public int total_items { get; set; }
        public GETstockcheckingClass.List_Items_Stock[] list_items_stock	 {get; set;}
    }
}

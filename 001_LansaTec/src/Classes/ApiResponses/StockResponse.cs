/*
 * HeadersReponse result holding a List of Stock and a total stock item count stored apart from
 * that list.
 */
using LansaTec.Classes.ApiClasses;
using System.Collections.Generic;

namespace LansaTec.Classes.ApiResponses
{
    class StockResponse : HeadersReponse
    {
        public List<Stock> ApiStock { get; set; }
		
        public int TotalNumberOfStockItems { get; set; }
    }
}

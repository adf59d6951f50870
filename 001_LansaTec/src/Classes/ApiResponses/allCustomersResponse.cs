/*
 * Extends HeadersReponse with a List_Customers array and a separate TotalCustomers count.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class allCustomersResponse : HeadersReponse
    {
        public List_Customers[] customers { get; set; }

        public int TotalCustomers { get; set; }
    }
}

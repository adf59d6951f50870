/*
 * HeadersReponse result with an Item array and a total model count kept apart from it.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    internal class ItemsResponse : HeadersReponse
    {
        public Item[] items { get; set; }
        public int TotalNumberOfModels { get; set; }
    }
}

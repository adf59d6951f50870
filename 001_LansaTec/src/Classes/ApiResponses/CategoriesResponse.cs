/*
 * Extends HeadersReponse with an array of List_Item_Categories entries.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class CategoriesResponse : HeadersReponse
    {
        public List_Item_Categories[] categories { get; set; }
    }
}

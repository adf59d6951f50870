/*
 * Extends HeadersReponse with an array of attribute entries and a separate total count.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class AttributesResponse : HeadersReponse
    {
        public Attributes.List_Attributes[] list_attributes { get; set; }

        public int total_count_list_attributes { get; set; }
    }
}

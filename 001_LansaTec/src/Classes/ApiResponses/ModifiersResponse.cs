/*
 * HeadersReponse result with a List_ModifiersAll array and a total count stored separately.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class ModifiersResponse : HeadersReponse
    {
        public List_ModifiersAll[] modifiers { get; set; }

        public int total_count_list_modifiers { get; set; }
    }
}

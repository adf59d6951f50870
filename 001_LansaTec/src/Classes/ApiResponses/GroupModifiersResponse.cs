/*
 * HeadersReponse result holding an array of List_Modifiers_Groups and a total count. The count is
 * stored separately and is not checked against the array.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.ApiResponses
{
    class GroupModifiersResponse : HeadersReponse
    {
        public List_Modifiers_Groups[] groupmodifiers { get; set; }

        public int total_count_list_modifiers_groups { get; set; }
    }
}

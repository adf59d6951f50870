/*
 * Wraps a modifiers response: a List_ModifiersAll array plus its total count.
 */
namespace LansaTec.Classes.ApiClasses
{  
    class Modifiers : NewApiResponse
    {
        public List_ModifiersAll[] list_modifiers { get; set; }
        public int total_count_list_modifiers { get; set; }
    }
}

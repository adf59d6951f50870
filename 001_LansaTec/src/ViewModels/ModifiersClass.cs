/*
 * Static holder for modifier group and modifier arrays plus a retry flag, shared app-wide.
 */
using LansaTec.Classes.ApiClasses;

namespace LansaTec.ViewModels
{
    public class ModifiersClass
    {
        public static List_Modifiers_Groups[]modifiersGroupsList { get; set; }
        public static List_ModifiersAll[] modifiersList { get; set; }
        public static bool Tryagain { get; set; }
    }
}

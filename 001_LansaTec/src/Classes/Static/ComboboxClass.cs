/*
 * Wraps the nested ComboboxGroup, which pairs a group code and a selection flag with a list of
 * strings.
 */
using System.Collections.Generic;

namespace LansaTec.Classes.Static
{
    class ComboboxClass
    {
       public class ComboboxGroup
        {
            public bool WasSelected { get; set; }
            public string CodeGroup { get; set; }
            public List<string> modifiersName { get; set; }
        }
    }
}

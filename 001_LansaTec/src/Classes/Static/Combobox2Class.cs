/*
 * Pairs a group code and a selection flag with a list of List_Modifier objects.
 */
using System.Collections.Generic;
using LansaTec.Classes.ApiClasses;

namespace LansaTec.Classes.Static
{
    class Combobox2Class
    {
        public bool WasSelected { get; set; }
        public string CodeGroup { get; set; }
        public List<List_Modifier> modifier { get; set; }
    }
}

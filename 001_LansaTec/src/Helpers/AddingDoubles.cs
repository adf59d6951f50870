/*
 * Holds a list of code-and-count pairs; each new pair starts with count 0 and an empty code.
 */
using System.Collections.Generic;

namespace LansaTec.Helpers
{
    class AddingDoubles
    {
        public List<AddDoubles> Listaddbouble { get; set; }

        public class AddDoubles
        {
            public int count { get; set; } = 0;
            public string code { get; set; } = "";
        }
    }
}

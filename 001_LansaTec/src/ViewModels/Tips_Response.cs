using System.Collections.Generic;

namespace LansaTec.ViewModels
{
    /// <summary>
    /// The tips answer of the last order. hasData tells whether Responsetips holds one, so its
    /// first entry is read only then.
    /// </summary>
    public class Tips_Response
    {
        public static bool hasData { get; set; }
        public static List<Tips_Response> Responsetips { get; set; } = new List<Tips_Response>();
    }
}

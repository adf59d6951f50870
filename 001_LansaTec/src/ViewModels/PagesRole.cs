/*
 * Each new instance copies the static connection flags, so later changes to the statics do not
 * reach existing instances.
 */
using LansaTec.Classes.Static;
using LansaTec.Classes.ApiClasses;

namespace LansaTec.ViewModels
{
    class PagesRole
    {
       public static bool SnotConnected { get; set; }
       public static bool Sconnected { get; set; }
        public bool notConnected { get; set; }
        public bool connected { get; set; }
        public PagesRole()
        {
            notConnected = SnotConnected;
            connected = Sconnected;
        }
    }
}

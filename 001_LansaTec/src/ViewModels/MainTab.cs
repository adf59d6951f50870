/*
 * Two independent static flags, Disable and Enable, shared across the app.
 */
namespace LansaTec.ViewModels
{
    public class MainTab
    {
        public static bool Disable { get; set; }
        public static bool Enable { get; set; }
        public MainTab()
        {

        }
    }
}

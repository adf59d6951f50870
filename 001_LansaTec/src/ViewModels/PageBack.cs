/*
 * Holds two static flags, IsMain and RefreshCart, shared process-wide.
 */
namespace LansaTec.ViewModels
{
    public class PageBack
    {
        public static bool IsMain { get; set; }
        public static bool RefreshCart { get; set; }
        public PageBack()
        {

        }
    }
}

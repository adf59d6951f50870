using LansaTec.Helpers;

namespace LansaTec.Services
{
    /// <summary>
    /// Prints the bill at once: the receipt PDF of the first pending order, saved and opened
    /// through the phone.
    /// </summary>
    public static class Printnowhelper
    {
        public static void PrintNOW()
        {
            HelperFuction.CreateReceiptPdf();
        }
    }
}

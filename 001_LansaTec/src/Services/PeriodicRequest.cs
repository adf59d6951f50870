using System.Diagnostics;

namespace LansaTec.Services
{
    /// <summary>
    /// Notes the amount the billing popup submits, in hundredths (0 for cash), in the debug log.
    /// The payment itself reaches the server through the popup (UserTools.PostClosebatch).
    /// </summary>
    public static class PeriodicRequest
    {
        public static void SubmitRequestToAPI(decimal amount)
        {
            Debug.WriteLine("Submitted amount: " + amount);
        }
    }
}

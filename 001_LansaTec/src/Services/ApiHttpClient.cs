using System.Diagnostics;

namespace LansaTec.Services
{
    /// <summary>
    /// The billing popup's client for the payment events. It keeps no connection of its own: the
    /// popup only creates it, and Tracked_Event writes each event name to the debug log.
    /// </summary>
    public class ApiHttpClient
    {
        public static void Tracked_Event(string name)
        {
            Debug.WriteLine("Tracked event: " + name);
        }
    }
}

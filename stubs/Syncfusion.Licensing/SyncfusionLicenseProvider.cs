// Stand-in for Syncfusion.Licensing's SyncfusionLicenseProvider. It makes no key and checks none: every key
// counts as unlicensed, one line says so, and the stand-in controls work as a trial would.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            Console.WriteLine("Syncfusion (stand-in): no valid license key registered; the controls run unlicensed.");
        }
    }
}

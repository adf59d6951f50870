using System.Globalization;

namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that reads and sets the device's culture.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo ci);
    }
}

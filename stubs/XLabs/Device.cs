// Stand-in for XLabs.Platform.Device as the head's Initializer.InitDevice uses it:
// AndroidDevice.CurrentDevice, an IDevice made once; nothing in the app asks it anything more.
namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        string Name { get; }
        string Manufacturer { get; }
    }

    public class AndroidDevice : IDevice
    {
        static IDevice current;
        AndroidDevice() { }

        public static IDevice CurrentDevice => current ?? (current = new AndroidDevice());
        public string Name => "Stand-in phone";
        public string Manufacturer => "LansaTec stand-in";
    }
}

namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that downloads an image from an address and stores it on the device.
    /// </summary>
    public interface IMediaService
    {
        bool SaveImageFromByte(string url);
    }
}

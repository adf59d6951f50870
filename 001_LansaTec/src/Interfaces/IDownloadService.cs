namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that downloads the receipt logo.
    /// </summary>
    public interface IDownloadService
    {
        void DownloadImage();
    }
}

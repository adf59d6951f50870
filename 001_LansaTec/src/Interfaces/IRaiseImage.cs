using System.IO;

namespace LansaTec.Interface
{
    /// <summary>
    /// Platform service that re-encodes an image stream so that it can be drawn into the receipt.
    /// </summary>
    public interface IRaiseImage
    {
        Stream RaiseImage(Stream stream);
    }
}

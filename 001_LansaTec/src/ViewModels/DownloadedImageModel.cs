/*
 * Stores a downloaded image as raw bytes in a SQLite row keyed by its URL, and turns those bytes
 * into an image source on demand.
 */
using SQLite;
using System;
using System.IO;
using Xamarin.Forms;

namespace LansaTec.ViewModels
{
    public class DownloadedImageModel
    {
        [PrimaryKey]
        public string ImageUrl
        {
            get;
            set;
        }
        public byte[] DownloadedImageBlob { get; set; }
        public ImageSource DownloadedImageAsImageStreamFromBase64String
        {
            get
            {
                try
                {
                    if (DownloadedImageBlob == null)
                        return null;
                    byte[] imageByteArray = DownloadedImageBlob;
                    // Each call of the factory wraps the same bytes in a new stream, so the image
                    // can be reloaded.
                    return ImageSource.FromStream(() => new MemoryStream(imageByteArray));
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}

// Stands in for Xamarin.iOS's Foundation: the members the iOS head calls. The app's sandbox is a folder in the
// temp directory; URLs of its files are file URLs, as on the phone.
using System;
using System.IO;

namespace Foundation
{
    public enum NSSearchPathDirectory
    {
        DocumentDirectory = 9,
    }

    [Flags]
    public enum NSSearchPathDomain : ulong
    {
        User = 1,
    }

    public class NSFileManager
    {
        static readonly string Sandbox = Path.Combine(Path.GetTempPath(), "ios-sandbox");

        public static NSFileManager DefaultManager { get; } = new NSFileManager();

        /// <summary>The folder's URL in the app's sandbox, created on first use.</summary>
        public NSUrl[] GetUrls(NSSearchPathDirectory directory, NSSearchPathDomain domains)
        {
            var path = Path.Combine(Sandbox, "Documents");
            Directory.CreateDirectory(path);
            return new[] { new NSUrl(new Uri(path).AbsoluteUri) };
        }
    }

    public class NSUrl
    {
        readonly Uri uri;

        public NSUrl(string urlString)
        {
            uri = new Uri(urlString);
        }

        /// <summary>The path of the URL, without the scheme.</summary>
        public string Path => Uri.UnescapeDataString(uri.AbsolutePath);
    }

    public class NSData
    {
        readonly byte[] bytes;

        NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static NSData FromArray(byte[] buffer) => new NSData((byte[])buffer.Clone());

        public byte[] ToArray() => (byte[])bytes.Clone();
    }
}

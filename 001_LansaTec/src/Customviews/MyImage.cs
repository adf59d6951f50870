using FFImageLoading.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// The app's cached image; it can carry the comment of the order line it shows.
    /// </summary>
    public class MyImage : CachedImage
    {
        public string comments { get; set; }
    }
}

using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// The app's frame.
    /// </summary>
    public class MyFrame : Frame
    {
    }
}

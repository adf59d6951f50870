using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// The app's text entry.
    /// </summary>
    public class MyEntry : Entry
    {
    }
}

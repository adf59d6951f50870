using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// Thin separator line between rows.
    /// </summary>
    public class Mybox : BoxView
    {
        public Mybox()
        {
            HeightRequest = 1;
            Color = Color.LightGray;
        }
    }
}

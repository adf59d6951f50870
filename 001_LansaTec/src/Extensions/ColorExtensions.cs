using Xamarin.Forms;

namespace LansaTec.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// True when both colours have the same channels.
        /// </summary>
        public static bool IsEqualTo(this Color color, Color other)
        {
            return color.R == other.R && color.G == other.G && color.B == other.B && color.A == other.A;
        }
    }
}

using Xamarin.Forms;

namespace LansaTec.Extensions.Constants
{
    /// <summary>
    /// Colours of the app's controls.
    /// </summary>
    public static class UIConst
    {
        public static Color AppGreenColor => Helpers.Constants.Green;
    }
}

using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// Button whose bold text is set with one flag.
    /// </summary>
    public class MyButton : Button
    {
        public bool Bold
        {
            get => FontAttributes.HasFlag(FontAttributes.Bold);
            set => FontAttributes = value ? FontAttributes | FontAttributes.Bold : FontAttributes & ~FontAttributes.Bold;
        }
    }
}

// Stand-in for XLabs.Forms.Controls.ExtendedLabel as the shared app uses it: a Label with
// IsStrikeThroughProperty, shown as Forms' strike-through text decoration.
using Xamarin.Forms;

namespace XLabs.Forms.Controls
{
    public class ExtendedLabel : Label
    {
        public static readonly BindableProperty IsStrikeThroughProperty = BindableProperty.Create(
            nameof(IsStrikeThrough), typeof(bool), typeof(ExtendedLabel), false,
            propertyChanged: (b, o, n) => ((Label)b).TextDecorations = (bool)n ? TextDecorations.Strikethrough : TextDecorations.None);

        public bool IsStrikeThrough
        {
            get => (bool)GetValue(IsStrikeThroughProperty);
            set => SetValue(IsStrikeThroughProperty, value);
        }
    }
}

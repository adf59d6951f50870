/*
 * Each flag reads its own bit with HasFlag and sets it with OR or clears it with AND-NOT, leaving
 * every other bit as it was. The four flags can therefore be set from XAML in any order without
 * undoing one another.
 */
using Xamarin.Forms;

namespace LansaTec.Customviews
{
    /// <summary>
    /// Label whose bold, italic, underline and strike-through are set one flag at a time.
    /// </summary>
    public class MyLabel : Label
    {
        public bool Bold
        {
            get => FontAttributes.HasFlag(FontAttributes.Bold);
            set => FontAttributes = value ? FontAttributes | FontAttributes.Bold : FontAttributes & ~FontAttributes.Bold;
        }

        public bool Italic
        {
            get => FontAttributes.HasFlag(FontAttributes.Italic);
            set => FontAttributes = value ? FontAttributes | FontAttributes.Italic : FontAttributes & ~FontAttributes.Italic;
        }

        public bool IsUnderline
        {
            get => TextDecorations.HasFlag(TextDecorations.Underline);
            // Underline and strike-through share TextDecorations, so both can be on at once, and
            // setting one false clears only its own bit.
            set => TextDecorations = value ? TextDecorations | TextDecorations.Underline : TextDecorations & ~TextDecorations.Underline;
        }

        public bool IsStrikeThrough
        {
            get => TextDecorations.HasFlag(TextDecorations.Strikethrough);
            set => TextDecorations = value ? TextDecorations | TextDecorations.Strikethrough : TextDecorations & ~TextDecorations.Strikethrough;
        }
    }
}

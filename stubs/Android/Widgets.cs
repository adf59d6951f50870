// Stand-in for the Android.Widget and Android.Graphics members the head calls: Toast (printed
// and recorded), the Switch that SwitchRenderer drives (one checked-change listener slot, a thumb
// drawable with a colour filter), Color, PorterDuff.Mode, and Bitmap/BitmapFactory, which decode
// and encode real images through StbImageSharp/StbImageWriteSharp.
using System;
using System.IO;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Standin;

namespace Android.Widget
{
    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast : Java.Lang.Object
    {
        Toast(string text, ToastLength duration) { Text = text; Duration = duration; }
        public string Text { get; }
        public ToastLength Duration { get; }

        /// <summary>
        /// The context is ignored here, so null and any thread work; Android's makeText uses the
        /// context and throws on a thread that has no looper.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);
        public void Show() { DeviceHost.Toasts.Add(Text); DeviceHost.Print($"[toast {Duration}] {Text}"); }
    }

    public class CompoundButton : Android.Views.View
    {
        public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;
            public bool IsChecked { get; }
        }

        // Java has one listener slot; Mono.Android's CheckedChange event installs its own listener in it.
        IOnCheckedChangeListener listener;
        EventHandler<CheckedChangeEventArgs> checkedChange;
        bool isChecked;

        public CompoundButton(Context context) : base(context) { }

        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; listener?.OnCheckedChanged(this, value); }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange
        {
            add { checkedChange += value; listener = new EventListener(this); }
            remove { checkedChange -= value; if (checkedChange == null && listener is EventListener) listener = null; }
        }

        /// <summary>The user's tap on the widget.</summary>
        public void Toggle() => Checked = !Checked;

        class EventListener : IOnCheckedChangeListener
        {
            readonly CompoundButton owner;
            public EventListener(CompoundButton owner) => this.owner = owner;
            public void OnCheckedChanged(CompoundButton b, bool c) => owner.checkedChange?.Invoke(b, new CheckedChangeEventArgs(c));
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Drawable ThumbDrawable { get; set; } = new Drawable();
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public ColorFilter ColorFilter { get; set; }
        [Obsolete("deprecated in API 29")]
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            Mode(string name) => Name = name;
            public string Name { get; }
            /// <summary>
            /// Only SRC_ATOP exists here; Android's PorterDuff.Mode has many more modes.
            /// </summary>
            public static Mode SrcAtop { get; } = new Mode("SRC_ATOP");
            public override string ToString() => Name;
        }
    }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        public Color Color { get; }
        public PorterDuff.Mode Mode { get; }
        public override string ToString() => Color + " " + Mode;
    }

    /// <summary>An RGBA image in memory.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public enum CompressFormat { Jpeg, Png }

        internal Bitmap(byte[] rgba, int width, int height) { Pixels = rgba; Width = width; Height = height; }
        internal byte[] Pixels { get; }
        public int Width { get; }
        public int Height { get; }

        /// <summary>
        /// Any quality is accepted here, and true comes back whenever the writer doesn't throw;
        /// Android throws IllegalArgumentException for a quality outside 0 to 100.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var writer = new StbImageWriteSharp.ImageWriter();
            var rgba = StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha;
            if (format == CompressFormat.Png) writer.WritePng(Pixels, Width, Height, rgba, stream); // PNG ignores the quality
            else writer.WriteJpg(Pixels, Width, Height, rgba, stream, quality);
            return true;
        }
    }

    public static class BitmapFactory
    {
        /// <summary>Null when the data is not an image, as on Android.</summary>
        public static Bitmap DecodeStream(Stream stream)
        {
            try
            {
                var image = StbImageSharp.ImageResult.FromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Bitmap(image.Data, image.Width, image.Height);
            }
            catch (Exception) { return null; }
        }
    }
}

// Stand-in for FFImageLoading.Forms' CachedImage and ImageSourceConverter, the members the app uses.
// A Xamarin.Forms Image (Source, SourceProperty, Aspect) with the loading and error placeholders; there is no
// download cache on the stand-in phone, so the placeholders are only kept.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder),
            typeof(ImageSource), typeof(CachedImage), null);
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder),
            typeof(ImageSource), typeof(CachedImage), null);

        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
    }

    /// <summary>Turns a file name, resource or URL string into an ImageSource, as Xamarin.Forms does.</summary>
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
            => new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
    }
}

using System;
using LansaTec.Customviews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Helpers
{
    /// <summary>
    /// The platform's font size of a label for a named size such as Small or Medium.
    /// </summary>
    [ContentProperty(nameof(Size))]
    public class MyLabelSizeExtension : IMarkupExtension
    {
        public NamedSize Size { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Device.GetNamedSize(Size, typeof(MyLabel));
        }
    }
}

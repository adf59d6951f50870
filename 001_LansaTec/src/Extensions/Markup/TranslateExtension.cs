using System;
using LansaTec.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Extensions.Markup
{
    /// <summary>
    /// The app's text for a key, in the current language; the key itself when there is none.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;
            return AppStrings.ResourceManager.GetString(Text, AppStrings.Culture) ?? Text;
        }
    }
}

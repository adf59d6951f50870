/*
 * Chooses a row template per list item. An AddressDetail that is in stock gets DefaultTemplate,
 * one out of stock gets SpecificDataTemplate, and any other item yields null.
 */
using Xamarin.Forms;
using LansaTec.ViewModels;

namespace LansaTec.ViewModels
{
    public class DataTemplateSelectorViewModel : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }
        public DataTemplate SpecificDataTemplate { get; set; }    
        /// <summary>
        /// Both template properties start null, so if one is left unset, the selector returns null
        /// for those rows too.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var node = item as AddressDetail;
            bool isvailable = node != null && node.IsAvailableInStock;
            if (item is AddressDetail)
            {
                var addressitem = item as AddressDetail;
                if (addressitem.IsAvailableInStock)
                    return DefaultTemplate;
                else
                    return SpecificDataTemplate;



            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Popup page that shows a given ingredient list through the listrecipe bindable layout.
 */
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LansaTec.Classes.ApiClasses;


namespace LansaTec.Views.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecipesPopup : PopupPage
    {
        internal RecipesPopup(List<Ingredient> recipe)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates listrecipe; before that call the field
            // would still be null.
            BindableLayout.SetItemsSource(listrecipe, recipe);
        }
    }
}

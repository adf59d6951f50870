using LansaTec.Customviews;
using LansaTec.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        // The controls BuildPage creates; MyCartNew.xaml holds only the suggestion
        // template, so no field is generated for them.
        private CArtViewModel cartViewModel;
        private Grid backbutton;
        private Image imagecounter;
        private MyLabel Counter;
        private SfPopupLayout popUpLayout;
        private MyLabel name;
        private MyLabel tablenumber;
        private MyLabel Customernamelablel;
        private MyLabel Customernamedisplay;
        private Span tablename;
        private Span tablepeople;
        private MyLabel Labelcomments;
        private MyLabel tablecomments;
        private Grid GridEmptyCart;
        private Frame GridCart;
        private StackLayout StackList;
        private MyLabel Total;
        private MyButton checkoutbtn;
        private MyButton commentbtn;
        private StackLayout ListViewCategories;
        private MyLabel sugg;
        private SfListView ListView;

        // The template loaders BuildPage and LoadCartItemTemplate use, joined to the templates the
        // other files and MyCartNew.xaml hold.
        private object LoadCommentTemplate() => CommentLabelTemplate.CreateContent();
        private object LoadCategoryTemplate() => CreateCategoryHeaderTemplate().CreateContent();
        private object LoadSuggestionTemplate() => ((DataTemplate)Resources["SuggestionTemplate"]).CreateContent();
        private object LoadIngredientTemplate() => CreateIngredientItemTemplate().CreateContent();
        private object LoadModifierTemplate() => CreateModifierTemplate().CreateContent();

        /// <summary>
        /// The order comment the comment bubble (popUpLayoutOpened) shows: the table comment kept by
        /// the comment popup.
        /// </summary>
        private static class GetComments
        {
            public static string comment => CountItemsSqlite.TableComments;
        }
    }
}

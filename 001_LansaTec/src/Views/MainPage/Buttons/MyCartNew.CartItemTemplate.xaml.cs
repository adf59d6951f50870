/*
 * Builds in code the visual tree that the cart list repeats for each cart item. It is a
 * three-column grid with the picture, name and price on top, then a quantity line with minus, plus
 * and bin icons, an optional ingredients panel, and comments and extras sections. Each shown value
 * comes from a string-path binding against the row's item; Settings.ShowIngredients is the one
 * value read at build time. Taps go to handlers on the page, and the two nested lists hand their
 * items to LoadIngredientTemplate and LoadModifierTemplate.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

#pragma warning disable CS1591
#pragma warning disable CS0108
namespace LansaTec.Views.MainPage.Buttons
{	
	public partial class MyCartNew : ContentPage
	{
        /// <summary>
        /// Returns object so the method fits DataTemplate's Func&lt;object&gt; constructor, the
        /// same way LoadIngredientTemplate and LoadModifierTemplate are passed below. A
        /// DataTemplate calls its factory for each item it realises, so every row gets its own
        /// controls and tap recognizers.
        /// </summary>
        private object LoadCartItemTemplate()
        {
            var itemGrid = new Grid
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            // There are seven Auto rows: 0 for picture, name and price, 1 for quantity, 2 for
            // ingredients, 3 and 4 for comments, and 5 and 6 for extras. Auto rows size to their
            // content, so rows whose only content is hidden take little or no height.
            for (int row = 0; row < 7; row++)
            {
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // The star widths split the width 1:2:1. On a 400-unit-wide row that gives 100 for the
            // picture, 200 for the name and 100 for the price.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Item picture
            var itemImage = new MyImage
            {
                ErrorPlaceholder = "logo",
                LoadingPlaceholder = "logo",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = DeviceHelper.ProgressBarSize
            };
            Grid.SetRow(itemImage, 0);
            Grid.SetColumn(itemImage, 0);
            // Spanning rows 0 to 2 keeps the picture beside the name, quantity and ingredients
            // lines rather than letting it decide row 0's height alone.
            Grid.SetRowSpan(itemImage, 3);
            // The binding targets FFImageLoading's CachedImage source. The "logo" placeholder set
            // above is shown while ImageUrl loads and when it fails.
            itemImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageUrl");
            itemGrid.Children.Add(itemImage);

            // Item name
            var nameLabel = new MyLabel
            {
                TextColor = Color.Black,
                Bold = true,
                FontSize = 16
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "ItemName");
            itemGrid.Children.Add(nameLabel);

            // Item price
            var priceLabel = new MyLabel
            {
                TextColor = Color.Black,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center
            };
            priceLabel.SetBinding(Label.TextProperty, "ItemPrice");
            // The price is visible only while the item's RemoveZero is true. Row 0 is still sized
            // by the name label when the price is hidden.
            priceLabel.SetBinding(VisualElement.IsVisibleProperty, "RemoveZero");
            Grid.SetRow(priceLabel, 0);
            Grid.SetColumn(priceLabel, 2);
            itemGrid.Children.Add(priceLabel);

            // Quantity row
            var quantityRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(quantityRow, 1);
            Grid.SetColumn(quantityRow, 1);
            Grid.SetColumnSpan(quantityRow, 2);

            var quantityCaption = new MyLabel
            {
                Text = "Quantity:",
                TextColor = Color.Black,
                FontSize = 16
            };
            Grid.SetRow(quantityCaption, 1);
            Grid.SetColumn(quantityCaption, 1);
            quantityRow.Children.Add(quantityCaption);

            // The quantity value and the three icons sit in their own horizontal stack, so they
            // stay together to the right of the "Quantity:" caption.
            var quantityButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(quantityButtons, 1);
            Grid.SetColumn(quantityButtons, 2);

            var quantityLabel = new MyLabel
            {
                TextColor = Color.Black,
                FontSize = 16
            };
            // Quantity is shown as bound text only. The minus and plus taps below are the only way
            // the row offers to change it.
            quantityLabel.SetBinding(Label.TextProperty, "Quantity");
            quantityButtons.Children.Add(quantityLabel);

            var minusImage = new Image
            {
                Source = "minus",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(minusImage, 0);
            // The Minus, Plus and DeleteItemImagePress handlers are shared by every row. The
            // sender is the tapped image, whose BindingContext is inherited from that row's cart
            // item.
            var minusTap = new TapGestureRecognizer();
            minusTap.Tapped += Minus;
            minusImage.GestureRecognizers.Add(minusTap);
            quantityButtons.Children.Add(minusImage);

            var plusImage = new Image
            {
                Source = "plus",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(plusImage, 2);
            var plusTap = new TapGestureRecognizer();
            plusTap.Tapped += Plus;
            plusImage.GestureRecognizers.Add(plusTap);
            quantityButtons.Children.Add(plusImage);

            var deleteImage = new Image
            {
                Source = "bin",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(20, 0, 5, 0)
            };
            // The 20-unit left margin on the bin icon separates delete from the plus icon next to
            // it.
            Grid.SetColumn(deleteImage, 6);
            var deleteTap = new TapGestureRecognizer();
            deleteTap.Tapped += DeleteItemImagePress;
            deleteImage.GestureRecognizers.Add(deleteTap);
            quantityButtons.Children.Add(deleteImage);

            quantityRow.Children.Add(quantityButtons);
            itemGrid.Children.Add(quantityRow);

            // Ingredients panel
            var ingredientsGrid = new Grid
            {
                IsVisible = Settings.ShowIngredients
            };
            // Visibility is assigned once from Settings.ShowIngredients, not bound. Rows built
            // before that setting changes keep their old visibility until the list rebuilds them.
            Grid.SetRow(ingredientsGrid, 2);
            Grid.SetColumn(ingredientsGrid, 1);
            Grid.SetColumnSpan(ingredientsGrid, 2);
            ingredientsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ingredientsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var ingredientsFrame = new MyFrame
            {
                Padding = new Thickness(5),
                BorderColor = Color.DarkOrange,
                CornerRadius = 10f,
                HasShadow = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // A second visibility gate: the framed panel shows only while the item's
            // HasIngredients is true, and only inside rows where the settings check above passed.
            ingredientsFrame.SetBinding(VisualElement.IsVisibleProperty, "HasIngredients");

            var ingredientsContent = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ingredientsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ingredientsContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var recipeImage = new MyImage
            {
                Source = "recipe",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // The recipe icon and the "Ingredients" caption both default to row 0 of
            // ingredientsContent and share one cell. DontHideIngredients and HideIngredients
            // decide which of them is visible, and both use the same recipebutton tap handler.
            recipeImage.SetBinding(VisualElement.IsVisibleProperty, "DontHideIngredients");
            var recipeImageTap = new TapGestureRecognizer();
            recipeImageTap.Tapped += recipebutton;
            recipeImage.GestureRecognizers.Add(recipeImageTap);
            ingredientsContent.Children.Add(recipeImage);

            var ingredientsCaption = new MyLabel
            {
                Text = "Ingredients",
                TextColor = Color.Black,
                FontSize = 15,
                Bold = true
            };
            ingredientsCaption.SetBinding(VisualElement.IsVisibleProperty, "HideIngredients");
            var ingredientsCaptionTap = new TapGestureRecognizer();
            ingredientsCaptionTap.Tapped += recipebutton;
            ingredientsCaption.GestureRecognizers.Add(ingredientsCaptionTap);
            ingredientsContent.Children.Add(ingredientsCaption);

            var ingredientsList = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ingredientsList, 1);
            // The list follows HideIngredients, the same flag as the caption, so the caption and
            // the ingredient lines appear and disappear together.
            ingredientsList.SetBinding(VisualElement.IsVisibleProperty, "HideIngredients");
            // BindableLayout creates one child per entry in DbselectedIngredients, using
            // LoadIngredientTemplate. An empty or null source leaves the stack with no children.
            ingredientsList.SetBinding(BindableLayout.ItemsSourceProperty, "DbselectedIngredients");
            BindableLayout.SetItemTemplate(ingredientsList, new DataTemplate(LoadIngredientTemplate));
            ingredientsContent.Children.Add(ingredientsList);

            ingredientsFrame.Content = ingredientsContent;
            ingredientsGrid.Children.Add(ingredientsFrame);
            itemGrid.Children.Add(ingredientsGrid);

            // Comments
            var commentsCaption = new MyLabel
            {
                Text = "Comments",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.End,
                FontSize = 16,
                Bold = true,
                Italic = true,
                IsUnderline = true
            };
            // The caption and the comment text share the ShowComment flag, so rows 3 and 4 show or
            // hide as a pair.
            commentsCaption.SetBinding(VisualElement.IsVisibleProperty, "ShowComment");
            Grid.SetColumn(commentsCaption, 1);
            Grid.SetColumnSpan(commentsCaption, 2);
            Grid.SetRow(commentsCaption, 3);
            itemGrid.Children.Add(commentsCaption);

            var commentsLabel = new MyLabel
            {
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontSize = 13,
                Italic = true
            };
            // The binding paths are plain strings resolved at run time. A misspelt property name
            // does not throw; the label simply stays empty.
            commentsLabel.SetBinding(Label.TextProperty, "Comments");
            commentsLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowComment");
            Grid.SetColumn(commentsLabel, 1);
            Grid.SetColumnSpan(commentsLabel, 2);
            Grid.SetRow(commentsLabel, 4);
            itemGrid.Children.Add(commentsLabel);

            // Extras
            var extraCaption = new MyLabel
            {
                Text = "Extra",
                TextColor = Color.Black,
                FontSize = 16,
                Bold = true,
                Italic = true,
                IsUnderline = true
            };
            // The "Extra" caption follows HasModifiers, while the modifiers list below has no
            // visibility binding of its own.
            extraCaption.SetBinding(VisualElement.IsVisibleProperty, "HasModifiers");
            Grid.SetColumn(extraCaption, 1);
            Grid.SetColumnSpan(extraCaption, 2);
            Grid.SetRow(extraCaption, 5);
            itemGrid.Children.Add(extraCaption);

            var modifiersList = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(modifiersList, 6);
            Grid.SetColumn(modifiersList, 1);
            Grid.SetColumnSpan(modifiersList, 2);
            // The modifiers list relies on its source alone: with no entries in
            // DbselectedModifiers it creates no children, and row 6 has nothing to show.
            modifiersList.SetBinding(BindableLayout.ItemsSourceProperty, "DbselectedModifiers");
            BindableLayout.SetItemTemplate(modifiersList, new DataTemplate(LoadModifierTemplate));
            itemGrid.Children.Add(modifiersList);

            // The grid is returned without a BindingContext. The list that owns the template
            // assigns the cart item, and every binding above resolves against it.
            return itemGrid;
        }
	}
}

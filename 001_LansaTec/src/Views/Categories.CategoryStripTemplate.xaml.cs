/*
 * Builds the visual cell for one category: a rounded, shadowed white frame that raises the page's
 * category tap handler and holds a two-row grid. The top row stacks the category image under a
 * count badge, and the bottom row holds the category name. Every displayed value comes from
 * bindings on the cell's binding context, so the same construction serves any category item. The
 * name label is registered in a name scope created for each cell, so it can be looked up by name
 * inside that cell.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
        #region VIEWS
        /// <summary>
        /// Creates a new view tree on every call and returns the frame as its root, so cells never
        /// share controls.
        /// </summary>
        private object LoadDataTemplate()
        {
            var box = new MyFrame
            {
                HasShadow = true,
                CornerRadius = 10,
                BackgroundColor = Color.White,
                HeightRequest = 120,
                WidthRequest = 120,
                Padding = 0,
                Margin = 0
            };
            // Each cell gets its own tap recognizer, but all of them route to
            // OnCategoryButtonClick, which must tell the tapped category apart by its sender.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += OnCategoryButtonClick;
            box.GestureRecognizers.Add(tapGesture);

            // Main View
            var mainview = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Margin = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var columnsView = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            
            // Image
            var ImageItems = new MyImage
            {
                Margin = new Thickness(0, 10, 0, 10),
                HeightRequest = DeviceHelper.Categories,
                ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("logo"),
                LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("logo"),
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The image source comes from the item's ImageUrlCAtegory property, and the "logo"
            // placeholders show while it loads or after it fails.
            ImageItems.SetBinding(MyImage.SourceProperty, "ImageUrlCAtegory");
            Grid.SetRow(ImageItems, 0);
            Grid.SetColumnSpan(ImageItems, 2);

            // Count View
            var countImage = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("countitem"),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The badge image and its label both follow "show", so the badge appears or hides as
            // one unit.
            countImage.SetBinding(VisualElement.IsVisibleProperty, "show");
            Grid.SetRow(countImage, 0);

            var countLabel = new MyLabel
            {
                Bold = true,
                TextColor = Constants.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            countLabel.SetBinding(Label.TextProperty, "Countitems");
            countLabel.SetBinding(VisualElement.IsVisibleProperty, "show");
            Grid.SetRow(countLabel, 0);

            // Neither child sets a row or column, so the label lands in the same cell as the badge
            // image and sits on top of it.
            var countView = new Grid
            {
                Children =
                {
                    countImage,
                    countLabel
                }
            };
               
            // NAME
            var LabelCategory = new MyLabel
            {
                StyleId = "LabelCategory",
                TextColor = Constants.Black,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(3, 0, 3, 3),
                Bold = true,
                Italic = true
            };
            // The row-1 label shows the bound item_category_name text.
            LabelCategory.SetBinding(Label.TextProperty, "item_category_name");
            Grid.SetColumnSpan(LabelCategory, 2);

            // Each cell gets its own scope, so FindByName("LabelCategory") on one frame returns
            // that frame's label and cannot collide with other cells.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(box, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("LabelCategory", LabelCategory);

            mainview.Children.Add(columnsView);
            mainview.Children.Add(ImageItems);
            // The badge is placed in row 0 with the image, so it overlays the picture, and the
            // last child added draws on top.
            mainview.Children.Add(countView, 0, 0);
            // Row 1 is Auto-sized, so it takes the name's height, and the Star row 0 gives the
            // image all the remaining height of the 120-unit frame.
            mainview.Children.Add(LabelCategory, 0, 1);
            box
            .SetValue(ContentView.ContentProperty, mainview);

            return box;
        }
        #endregion
    }
}

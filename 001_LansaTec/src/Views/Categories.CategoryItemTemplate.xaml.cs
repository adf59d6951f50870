/*
 * Builds, in code, the visual tree for one category cell: an outer grid whose thin edge rows and
 * columns frame a centre area holding a picture, a half-transparent black shade, a count badge
 * with its number, and a bottom stack with the category name and its item count. Every shown value
 * comes from bindings to property names on the item the cell is bound to. Taps on the cell and
 * size changes of the bottom stack go to handlers on the owning Categories page through root, so
 * root must be set before LoadDataTemplate runs.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace LansaTec.Views
{
    public partial class Categories : ContentPage
    {
        private sealed partial class CategoryItemTemplate
        {
            /// <summary>
            /// Owning page whose handlers are wired into each cell built here; if it is null,
            /// LoadDataTemplate throws at the tap subscription, since a delegate cannot be created
            /// from a null instance.
            /// </summary>
            internal Categories root;
            /// <summary>
            /// Creates a new tree on every call, so no element is shared between cells; the
            /// returned object is the outer Grid.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0D,
                    IsEnabled = true,
                    ColumnSpacing = 0D
                };
                // When the bound shownotZero value is false, the whole cell is hidden.
                cell.SetBinding(VisualElement.IsVisibleProperty, "shownotZero");

                var tap = new TapGestureRecognizer();
                // The recognizer sits on the outer grid, so a tap anywhere in the cell, frame
                // included, reaches the page handler.
                tap.Tapped += root.Category_OnTap;
                cell.GestureRecognizers.Add(tap);

                // The one-unit rows and columns form a border; content goes only into the
                // star-sized centre cell at row 1, column 1.
                cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                cell.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                cell.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                cell.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });

                var content = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(content, 1);
                Grid.SetColumn(content, 1);
                // There is a single Auto row, so every child placed in row 0 overlaps, and the
                // order in which children are added sets the stacking: picture, shade, badge,
                // count label, then the info stack on top.
                content.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var picture = new MyImage
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(10D),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 150D,
                    WidthRequest = 400D,
                    ErrorPlaceholder = "logo",
                    LoadingPlaceholder = "logo"
                };
                // While the bound URL is loading, or if it fails, the image shows the "logo"
                // placeholder.
                picture.SetBinding(CachedImage.SourceProperty, "ImageUrlCAtegory");
                Grid.SetRow(picture, 0);
                content.Children.Add(picture);

                // No row is set, so the shade defaults to row 0 and covers the picture at half
                // opacity, darkening it under the white text.
                var shade = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Black,
                    Opacity = 0.5D
                };
                content.Children.Add(shade);

                var countBadge = new Image
                {
                    Source = "countitem",
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start
                };
                // The badge and count label both bind to "show", so they appear and disappear
                // together in the top-right corner, with the label drawn over the badge.
                countBadge.SetBinding(VisualElement.IsVisibleProperty, "show");
                Grid.SetRow(countBadge, 0);
                content.Children.Add(countBadge);

                var countLabel = new MyLabel
                {
                    Bold = true,
                    TextColor = Constants.Black,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };
                countLabel.SetBinding(Label.TextProperty, "Countitems");
                countLabel.SetBinding(VisualElement.IsVisibleProperty, "show");
                Grid.SetRow(countLabel, 0);
                content.Children.Add(countLabel);

                var info = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    Spacing = 0D
                };
                Grid.SetRow(info, 0);
                // The page's handler receives every size change of this stack.
                info.SizeChanged += root.CellInfo_OnSizeChanged;

                var nameLabel = new MyLabel
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // With NoWrap, a name longer than the cell width stays on one line.
                nameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, nameLabel);
                nameLabel.Bold = true;
                nameLabel.TextColor = Constants.white;
                nameLabel.SetBinding(Label.TextProperty, "item_category_name");
                info.Children.Add(nameLabel);

                var itemCountLabel = new MyLabel
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                itemCountLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, itemCountLabel);

                // The text is built from spans, so a bound item_count of 12 shows as "(12)" in
                // white; the parentheses are fixed, so an empty value shows "()".
                var itemCountText = new FormattedString();
                itemCountText.Spans.Add(new Span { Text = "(", TextColor = Constants.white });
                var itemCountSpan = new Span();
                itemCountSpan.SetBinding(Span.TextProperty, "item_count");
                itemCountSpan.TextColor = Constants.white;
                itemCountText.Spans.Add(itemCountSpan);
                itemCountText.Spans.Add(new Span { Text = ")", TextColor = Constants.white });
                itemCountLabel.FormattedText = itemCountText;
                info.Children.Add(itemCountLabel);

                // Added last, so the name and count draw above the shade.
                content.Children.Add(info);
                cell.Children.Add(content);
                return cell;
            }
        }
    }
}

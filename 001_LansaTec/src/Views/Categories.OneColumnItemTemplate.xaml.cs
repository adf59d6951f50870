/*
 * Builds, in code, the list cell for the one-column layout of the Categories page. The cell is a
 * rounded, shadowed frame around a three-row grid: a bound image fills every row, dark overlays
 * lie over it, and bound labels sit in the rows. Each item property is reached through a string
 * binding path. A tap on the grid goes to the page's ItemOne_OnTap handler. The root field must be
 * set before LoadDataTemplate runs, because that handler is read from it.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LansaTec.Views {
	public partial class Categories : ContentPage {
		private sealed partial class OneColumnItemTemplate {
			/// <summary>
			/// The owning page. It is read on each call to attach its tap handler, so a null value
			/// makes the call throw.
			/// </summary>
			internal Categories root;
			/// <summary>
			/// Builds one item tile per call, so every cell gets its own views, name scope and
			/// tap handler rather than sharing them between rows.
			/// </summary>
			internal object LoadDataTemplate() {
				var cell = new ViewCell();

				var frame = new Frame {
					CornerRadius = 10f,
					Padding = new Thickness(0),
					Margin = new Thickness(10),
					HasShadow = true,
					HeightRequest = 220,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};

				var grid = new Grid {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 0,
					ColumnSpacing = 0
				};
				// Each cell gets its own name scope, so every cell can register the name "gridone"
				// without clashing with other cells.
				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("gridone", grid);
				// Sets StyleId only when nothing has set it yet, so an existing value is kept.
				if (grid.StyleId == null)
					grid.StyleId = "gridone";
				// The grid and everything inside it follow the item's Disablestock value through
				// IsEnabled.
				grid.SetBinding(VisualElement.IsEnabledProperty, "Disablestock");

				var tap = new TapGestureRecognizer();
				tap.Tapped += root.ItemOne_OnTap;
				grid.GestureRecognizers.Add(tap);

				// Rows 1 and 2 size to their labels, and row 0 takes what is left. For example,
				// with a 220 height and labels needing 30 and 25, row 0 gets 165.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var image = new MyImage {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Margin = new Thickness(0),
					Aspect = Aspect.Fill,
					ErrorPlaceholder = "logo",
					LoadingPlaceholder = "logo"
				};
				// Spanning all three rows makes the image the background of the whole tile. "logo"
				// is shown while the image loads and when it fails.
				Grid.SetRowSpan(image, 3);
				image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "ImageUrl");
				grid.Children.Add(image);

				// The count badge starts hidden. Its label shows the item's Selectedcount.
				var countFrame = new Frame {
					IsVisible = false,
					BackgroundColor = Color.ForestGreen
				};
				Grid.SetRow(countFrame, 0);
				var countLabel = new MyLabel();
				countLabel.SetBinding(Label.TextProperty, "Selectedcount");
				countLabel.FontSize = 15;
				countLabel.TextColor = Color.White;
				countLabel.Bold = true;
				countFrame.Content = countLabel;
				grid.Children.Add(countFrame);

				// Grid children draw in the order they are added. This 60% black shade covers the
				// image and the badge but stays under the labels added after it.
				var shade = new BoxView {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.Black,
					Opacity = 0.6
				};
				Grid.SetRowSpan(shade, 3);
				grid.Children.Add(shade);

				var nameLabel = new MyLabel {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,
					TextColor = Constants.white,
					Margin = new Thickness(5)
				};
				Grid.SetRow(nameLabel, 1);
				nameLabel.Bold = true;
				nameLabel.FontSize = 20;
				nameLabel.SetBinding(Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				var descriptionLabel = new MyLabel {
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center,
					TextColor = Constants.white,
					Margin = new Thickness(5)
				};
				Grid.SetRow(descriptionLabel, 2);
				descriptionLabel.FontSize = 15;
				descriptionLabel.SetBinding(Label.TextProperty, "description");
				grid.Children.Add(descriptionLabel);

				// Shares row 2 with the description. The description starts at the left, and this
				// label aligns its text to the right.
				var previousPriceLabel = new MyLabel {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.End,
					HorizontalTextAlignment = TextAlignment.End,
					TextColor = Constants.white,
					IsVisible = false,
					LineBreakMode = LineBreakMode.NoWrap
				};
				Grid.SetRow(previousPriceLabel, 2);
				previousPriceLabel.FontSize = 20;
				previousPriceLabel.SetValue(XLabs.Forms.Controls.ExtendedLabel.IsStrikeThroughProperty, false);
				previousPriceLabel.SetBinding(Label.TextProperty, "PreviewsPrice");
				grid.Children.Add(previousPriceLabel);

				// Shown only when OutOfStockbox is true. It is added after the labels, so it
				// darkens them too.
				var outOfStockShade = new BoxView {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = Color.Black,
					Opacity = 0.4
				};
				Grid.SetRowSpan(outOfStockShade, 3);
				outOfStockShade.SetBinding(VisualElement.IsVisibleProperty, "OutOfStockbox");
				grid.Children.Add(outOfStockShade);

				// Added last so it draws on top. Rotated by -45 degrees, it appears as a diagonal
				// red stamp in row 0, with the same visibility rule as the shade above.
				var stockLabel = new MyLabel {
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetRow(stockLabel, 0);
				stockLabel.FontSize = Device.GetNamedSize(NamedSize.Large, stockLabel);
				stockLabel.FontAttributes = FontAttributes.Bold;
				stockLabel.MaxLines = 1;
				stockLabel.Rotation = -45;
				stockLabel.SetBinding(VisualElement.IsVisibleProperty, "OutOfStockbox");
				stockLabel.TextColor = Color.Red;
				stockLabel.SetBinding(Label.TextProperty, "DisplaySttock");
				grid.Children.Add(stockLabel);

				frame.Content = grid;
				// The finished cell is returned as object, which is the type the template loader
				// expects.
				cell.View = frame;
				return cell;
			}
		}
	}
}

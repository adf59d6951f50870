/*
 * Builds the item template for a cart's ingredient list. Each row is a grid showing an
 * ingredient's quantity, name and price, bound by property name to the row's binding context. The
 * price is hidden when that object's RemoveZeroIngredient is false.
 */
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        private static DataTemplate CreateIngredientItemTemplate()
        {
            // The factory runs once per created row, so each row gets its own grid and labels
            // instead of sharing one set of views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Width left after the auto-sized quantity column splits 2:1 between name and
                // price; with 300 units left, the name gets 200 and the price 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var quantityLabel = new MyLabel
                {
                    TextColor = Color.Black,
                    Bold = true,
                    FontSize = 12
                };
                Grid.SetColumn(quantityLabel, 0);
                // Binding paths must match the item's property names exactly, including the
                // lowercase quantity and price, or the label stays empty.
                quantityLabel.SetBinding(Label.TextProperty, new Binding("quantity"));
                grid.Children.Add(quantityLabel);

                var nameLabel = new MyLabel
                {
                    TextColor = Color.DarkOrange,
                    FontSize = 12
                };
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("SubName"));
                grid.Children.Add(nameLabel);

                var priceLabel = new MyLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    Bold = true,
                    FontSize = 12
                };
                Grid.SetColumn(priceLabel, 2);
                priceLabel.SetBinding(Label.TextProperty, new Binding("price"));
                // Hiding the price leaves the star column widths unchanged, so the name column
                // does not widen.
                priceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("RemoveZeroIngredient"));
                grid.Children.Add(priceLabel);

                return grid;
            });
        }
    }
}

/*
 * Builds the row template for a list of order modifiers: each row is a two-column grid with the
 * modifier's name on the left and its charge right-aligned beside it, filled by bindings to each
 * item's properties.
 */
using System.ComponentModel;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using LansaTec.Customviews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace LansaTec.Views.MainPage.Buttons
{
    public partial class PendingOrders : ContentPage, INotifyPropertyChanged
    {
        private string _orderinformation;

        private DataTemplate CreateModifierTemplate()
        {
            // The factory runs once per rendered row, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The 2:1 star split gives a 300-unit row 200 units for the name and 100 for the
                // charge.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameLabel = new MyLabel
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                // The binding path must match the item's property name exactly; a mismatch leaves
                // the label empty rather than failing.
                nameLabel.SetBinding(Label.TextProperty, "modifier_name");
                grid.Children.Add(nameLabel);

                var chargeLabel = new MyLabel
                {
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = 15
                };
                chargeLabel.SetBinding(Label.TextProperty, "charge_amount");
                // The item's RemoveZeroModifier value decides whether the charge is shown; the
                // name label stays visible either way.
                chargeLabel.SetBinding(VisualElement.IsVisibleProperty, "RemoveZeroModifier");
                Grid.SetColumn(chargeLabel, 1);
                grid.Children.Add(chargeLabel);

                return grid;
            });
        }
    }
}

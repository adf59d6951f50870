/*
 * Builds two data templates in code for the cart page. One lays out a modifier row with its name
 * and charge. The other renders a category header as an item count followed by the category name
 * in one label. Each template's factory runs once per item, so every row gets its own controls,
 * bound by property name to that row's binding context.
 */
using LansaTec.Customviews;
using LansaTec.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LansaTec.Views.MainPage.Buttons
{
    public partial class MyCartNew : ContentPage
    {
        private DataTemplate CreateModifierTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10, 0, 0, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The two star columns split the width 2:1, so the name takes two thirds and the
                // amount one third; a 300-unit row gives 200 and 100.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameLabel = new MyLabel
                {
                    TextColor = Color.Black,
                    FontSize = 15
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "modifier_name");
                grid.Children.Add(nameLabel);

                var amountLabel = new MyLabel
                {
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = 15
                };
                Grid.SetColumn(amountLabel, 1);
                amountLabel.SetBinding(Label.TextProperty, "charge_amount");
                // Visibility is bound to RemoveZeroModifier, so the charge hides whenever that
                // property is false while the name stays shown.
                amountLabel.SetBinding(VisualElement.IsVisibleProperty, "RemoveZeroModifier");
                grid.Children.Add(amountLabel);

                return grid;
            });
        }

        private DataTemplate CreateCategoryHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var countSpan = new Span
                {
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold
                };
                countSpan.SetBinding(Span.TextProperty, "howmuchitems");

                var categorySpan = new Span
                {
                    TextColor = Color.White
                };
                categorySpan.SetBinding(Span.TextProperty, "Category_name");

                var formattedText = new FormattedString();
                formattedText.Spans.Add(countSpan);
                // The literal two-space span keeps the count and the name apart, as in "3
                // Drinks"; without it they would run together.
                formattedText.Spans.Add(new Span { Text = "  " });
                formattedText.Spans.Add(categorySpan);

                // Start alignment sizes the label to its text instead of stretching it across the
                // header.
                return new MyLabel
                {
                    HorizontalOptions = LayoutOptions.Start,
                    FormattedText = formattedText
                };
            });
        }
    }
}

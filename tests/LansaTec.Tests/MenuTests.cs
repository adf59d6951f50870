using System.Text.RegularExpressions;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class MenuTests
    {
        /// <summary>Signs in at the Bar, picks table No' 1 from the hub and taps Order: the menu is then the screen.</summary>
        static AppSession OpenMenu(Dictionary<string, string> settings = null)
        {
            var app = new AppSession(settings);
            app.SignInAtStation();
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            return app;
        }

        [Fact]
        public void WaiterBrowsesAndSearchesTheMenu()
        {
            using var app = OpenMenu(new() { ["ShowStock"] = "true" });

            var root = app.Do("screen");
            Assert.Contains("page Categories2x2", root);
            Assert.Contains("\"Food\"", root);
            var pizza = app.Do("tap ListViewCategories#1", "tap ListViewCategories#0", "screen");
            Assert.Contains("#mTitle \"Pizza\"", pizza);
            Assert.Contains("\"€9.50\"", pizza);
            Assert.Single(Regex.Matches(pizza, "\"Pizza Vegetariana\"\\s+MyLabel \"€10.50\"\\s+MyLabel \"Out of Stock\""));
            Assert.Contains("#mTitle \"Food\"", app.Do("tap backbutton", "screen"));

            var search = app.Do("type Barsearch cola", "screen");
            Assert.Contains("#mTitle \"Searching\"", search);
            Assert.Contains("\"Cola 330ml\"", search);
            Assert.DoesNotContain("\"Pizza Margherita\"", search);
        }

        [Fact]
        public void LinearMenuBrowsesSubcategoriesAndSearches()
        {
            using var app = OpenMenu(new() { ["CategoriesLinear"] = "true" });

            Assert.Contains("page Categories", app.Do("screen"));
            var desserts = app.Do("tap ListView#2", "screen");
            Assert.Contains("#Categoryname \"Desserts\"", desserts);
            Assert.Contains("\"Tiramisu\"", desserts);
            var coffee = app.Do("tap ListView#0", "tap ListSubcategories#0", "screen");
            Assert.Contains("popup ItemsSubofCatPopUp", coffee);
            Assert.Contains("\"Freddo espresso\"", coffee);
            Assert.Contains("page Ingrediants", app.Do("tap ListTwoinColumn#0", "screen"));

            var search = app.Do("back", "type Barsearch cola", "screen");
            Assert.Contains("\"Cola 330ml\"", search);
            Assert.DoesNotContain("\"Tiramisu\"", search);
        }

        [Fact]
        public void LinearMenuListsItemsOneByOne()
        {
            using var app = OpenMenu(new() { ["CategoriesLinear"] = "true", ["Items1By1"] = "true" });

            var desserts = app.Do("tap ListView#2", "screen");
            Assert.Contains("ListView #ListOneinColumn (2 items)", desserts);
            Assert.Contains("#selectedTitle \"Tiramisu\"", app.Do("tap ListOneinColumn#1/gridone", "screen"));
        }

        [Fact]
        public void ItemWithOptionsIsAddedToTheCart()
        {
            using var app = OpenMenu();

            app.Do("tap ListViewCategories#0", "tap ListViewCategories#0", "tap ListTwoinColumn#0");
            var item = app.Do("type SUGAR Medium sugar", "type MILKTYPE Oat milk € 0.40", "tap XSHOT", "tap plus", "type comments hot", "screen");
            Assert.Contains("#stringPrice \"€ 8.20\"", item);
            var added = app.Do("tap Add to cart", "screen");

            Assert.Contains("Item was added to your Cart", added);
            Assert.Contains("#Counter \"2\"", added);
            var cart = app.Do("tap Cardimage", "screen");
            Assert.Contains("\"Cappuccino\"", cart);
            Assert.Contains("\"Oat milk\"", cart);
            Assert.Contains("\"€ 8.20\"", cart);
        }

        [Fact]
        public void RecipeIconShowsTheIngredients()
        {
            using var app = OpenMenu(new() { ["ShowIngredients"] = "true" });

            var recipe = app.Do("tap ListViewCategories#0", "tap ListViewCategories#0", "tap ListTwoinColumn#0", "tap recipebutton", "screen");

            Assert.Contains("popup RecipesPopup", recipe);
            Assert.Contains("\"Espresso shot\"", recipe);
            Assert.Contains("\"Steamed milk\"", recipe);
        }

        [Fact]
        public void MissingRequiredChoiceIsRefused()
        {
            using var app = OpenMenu();

            app.Do("tap ListViewCategories#0", "tap ListViewCategories#0", "tap ListTwoinColumn#0");
            var refused = app.Do("type MILKTYPE Full-fat milk", "tap Add to cart", "screen");

            Assert.Contains("Please select an item from :SUGAR", refused);
            Assert.Contains("page Ingrediants", refused);
            Assert.DoesNotContain("Item was added", refused);
        }

        [Fact]
        public void EqualLinesAreMerged()
        {
            using var app = OpenMenu();

            // The item just added moves to the second tile of its category.
            app.Do("tap ListViewCategories#2", "tap ListTwoinColumn#0", "tap Add to cart", "tap ListTwoinColumn#1", "tap Add to cart");
            var cart = app.Do("tap Cardimage", "screen");

            Assert.Single(Regex.Matches(cart, "\"Cheesecake\""));
            Assert.Contains("\"€ 11.00\"", cart);
            Assert.Contains("\"2  Desserts\"", cart);
        }
    }
}

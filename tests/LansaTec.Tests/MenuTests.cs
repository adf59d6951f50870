/*
 * Exercises the menu screens reached from a station table. Each test passes settings to AppSession
 * (ShowStock, CategoriesLinear, Items1By1, MainCategory, ShowIngredients) to choose between the
 * grid and linear layouts and the way items are listed. Steps address list rows by list name and
 * index, such as ListViewCategories#0, with an optional child after a slash. Screen dumps are
 * matched by substring, or by counting regex matches where a label must appear exactly once. A few
 * tests fire clicks directly or call private page methods by reflection on the device host's
 * looper, and one briefly changes CountItemsSqlite's static item count and restores it.
 */
using System.Reflection;
using System.Text.RegularExpressions;
using LansaTec.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class MenuTests
    {
        /// <summary>Signs in at the Bar, picks table No' 1 from the hub and taps Order: the menu is then the screen.</summary>
        static AppSession OpenMenu(Dictionary<string, string> settings = null)
        {
            // The session is returned without being disposed, so each caller owns it through a
            // using declaration.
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
            // In the grid layout, the second category and then its first entry open Pizza. With
            // ShowStock on, the vegetarian pizza's price must be followed directly by Out of
            // Stock, exactly once.
            var pizza = app.Do("tap ListViewCategories#1", "tap ListViewCategories#0", "screen");
            Assert.Contains("#mTitle \"Pizza\"", pizza);
            Assert.Contains("\"€9.50\"", pizza);
            Assert.Single(Regex.Matches(pizza, "\"Pizza Vegetariana\"\\s+MyLabel \"€10.50\"\\s+MyLabel \"Out of Stock\""));
            // backbutton goes up one level, to Food, not to the root.
            Assert.Contains("#mTitle \"Food\"", app.Do("tap backbutton", "screen"));

            // Barsearch searches across every category: the title becomes Searching and items that
            // do not match drop out.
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
            // In the linear layout, ListView rows pick categories by index, and the third row is
            // Desserts.
            var desserts = app.Do("tap ListView#2", "screen");
            Assert.Contains("#Categoryname \"Desserts\"", desserts);
            Assert.Contains("\"Tiramisu\"", desserts);
            // Coffee's first subcategory opens as the ItemsSubofCatPopUp popup rather than a page.
            // Its first tile then opens the item page Ingrediants.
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
            // Items1By1 switches Desserts to a single-column list of two rows. After an add it
            // must still hold two rows, so adding neither rebuilds nor duplicates rows.
            Assert.Contains("ListView #ListOneinColumn (2 items)", desserts);
            Assert.Contains("#selectedTitle \"Tiramisu\"", app.Do("tap ListOneinColumn#1/gridone", "screen"));
            Assert.Contains("ListView #ListOneinColumn (2 items)", app.Do("tap Add to cart", "screen"));
        }

        [Fact]
        public void OneByOneSearchShowsAndOpensAnOutOfStockItem()
        {
            using var app = OpenMenu(new() { ["CategoriesLinear"] = "true", ["Items1By1"] = "true", ["ShowStock"] = "true" });

            // The menu opens on Drinks, a category with subcategories.
            var search = app.Do("type Barsearch vege", "screen");
            Assert.Contains("\"Pizza Vegetariana\"", search);
            Assert.Contains("\"Out of Stock\"", search);
            // As in the grid, an out-of-stock item opens while DisableStock is off.
            Assert.Contains("#selectedTitle \"Pizza Vegetariana\"", app.Do("tap ListOneinColumn#0/gridone", "screen"));
        }

        [Theory]
        [InlineData("false")]
        [InlineData("true")]
        public void OneItemMenuShowsItsItemAfterAnAdd(string linear)
        {
            // MainCategory limits the menu to Kids. The grid needs one tap into the category
            // first, while the linear list shows the items at once.
            using var app = OpenMenu(new() { ["MainCategory"] = "Kids", ["CategoriesLinear"] = linear });

            if (linear == "false")
                app.Do("tap ListViewCategories#0");
            var added = app.Do("tap ListTwoinColumn#0", "tap Add to cart", "screen");

            // After the add, both the confirmation and the Kids pasta tile must still be on
            // screen.
            Assert.Contains("Item was added to your Cart", added);
            Assert.Contains("\"Kids pasta\"", added);
        }

        [Theory]
        [InlineData("Delivery", "", "false")]
        [InlineData("Delivery", "", "true")]
        [InlineData("Bar", "Seasonal", "false")]
        public void MenuWithNothingToListOpens(string station, string mainCategory, string linear)
        {
            // Delivery with no MainCategory, and Bar limited to Seasonal, leave nothing to list.
            // The page must still open and the phone must record no errors.
            using var app = new AppSession(new Dictionary<string, string> { ["MainCategory"] = mainCategory, ["CategoriesLinear"] = linear });
            app.SignInAtStation(station);
            app.OpenTable(1);

            Assert.Contains("page Categories", app.Do("tap Orderbtn", "screen"));
            Assert.Empty(app.Phone.Errors);
        }

        [Fact]
        public void AddToCartTappedTwiceKeepsTheOptionsOnce()
        {
            using var app = OpenMenu();

            // The required SUGAR group and a charged milk option are chosen first, so the add is
            // accepted.
            app.Do("tap ListViewCategories#0", "tap ListViewCategories#0", "tap ListTwoinColumn#0", "type SUGAR Medium sugar", "type MILKTYPE Oat milk € 0.40");
            // A quick double tap: both taps land before the page goes.
            Android.Standin.DeviceHost.Looper.Send(_ =>
            {
                // Both SendClicked calls run inside one looper callback, so the second click runs
                // before anything the first one queued.
                var add = (IButtonController)Find(app.Phone.CurrentPage, e => e is Button { Text: "Add to cart" });
                add.SendClicked();
                add.SendClicked();
            }, null);
            // Lets the work queued by both clicks settle before the cart is read.
            app.Phone.WaitIdle();
            var cart = app.Do("tap Cardimage", "screen");

            // Cappuccino and Oat milk must each appear once while the header reads 2 Coffee: the
            // second click is counted, but the options are not copied.
            Assert.Single(Regex.Matches(cart, "\"Cappuccino\""));
            Assert.Single(Regex.Matches(cart, "\"Oat milk\""));
            Assert.Contains("\"2  Coffee\"", cart);
        }

        [Fact]
        public void ItemCardsBuiltInCodeShowAndOpenTheirItem()
        {
            using var app = OpenMenu(new() { ["CategoriesLinear"] = "true" });
            app.Do("tap ListView#2");
            var page = app.Phone.CurrentPage;
            // Desserts items are taken from the static item list and passed to the page's private
            // Updatecategories builder.
            var desserts = CountItemsSqlite.allitems.FindAll(i => i.CategoryCode == "DESSERTS");
            // Runs a private page method by reflection on the looper, so the UI is touched only
            // from its own thread.
            void Call(string method, params object[] args) => Android.Standin.DeviceHost.Looper.Send(_ =>
                page.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, args), null);

            // No item loaded: nothing to build, and the page comes back.
            var loaded = CountItemsSqlite.allitemsCount;
            // The count is zeroed for this single call and restored right after, so the build
            // below sees the real count.
            CountItemsSqlite.allitemsCount = 0;
            Call("Updatecategories", desserts);
            CountItemsSqlite.allitemsCount = loaded;
            // With nothing built, the progress grid must be hidden again and the page left
            // enabled.
            Assert.Contains("Grid #GridProgress [hidden]", app.Do("screen"));
            Assert.True(page.IsEnabled);

            Call("Updatecategories", desserts);
            // Each card waits for its arrow's animation.
            for (var i = 0; i < 100 && !page.IsEnabled; i++)
                app.Do("wait 100");
            var cards = app.Do("screen");
            // Once the build finishes, the progress grid is hidden and the item list grid is
            // shown.
            Assert.Contains("Grid #GridProgress [hidden]", cards);
            Assert.DoesNotContain("Grid #GridList [hidden]", cards);
            Assert.True(page.IsEnabled);

            // The built card is found as a Frame whose Grid holds a Cheesecake label, and it is
            // passed to the tap handler as the sender.
            var card = Find(page, e => e is Frame { Content: Grid grid } && grid.Children.OfType<Label>().Any(l => l.Text == "Cheesecake"));
            Call("OnTapGestureRecognizerTapped", card, EventArgs.Empty);
            var item = app.Do("screen");
            Assert.Contains("#selectedTitle \"Cheesecake\"", item);
            // The item page shows Cheesecake's price with a space after the euro sign.
            Assert.Contains("#stringPrice \"€ 5.50\"", item);
        }

        /// <summary>
        /// Depth-first search returning the first element in tree order that matches, or null.
        /// </summary>
        static Element Find(Element element, Func<Element, bool> match) => match(element)
            ? element
            : ((IElementController)element).LogicalChildren.Select(child => Find(child, match)).FirstOrDefault(found => found != null);

        [Fact]
        public void ItemWithOptionsIsAddedToTheCart()
        {
            using var app = OpenMenu();

            app.Do("tap ListViewCategories#0", "tap ListViewCategories#0", "tap ListTwoinColumn#0");
            // The plus tap raises the quantity to 2, and the shown price covers that quantity
            // together with the milk and XSHOT choices.
            var item = app.Do("type SUGAR Medium sugar", "type MILKTYPE Oat milk € 0.40", "tap XSHOT", "tap plus", "type comments hot", "screen");
            Assert.Contains("#stringPrice \"€ 8.20\"", item);
            var added = app.Do("tap Add to cart", "screen");

            Assert.Contains("Item was added to your Cart", added);
            // The cart counter then reads 2, the quantity set on the item page.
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

            // ShowIngredients adds the recipe button, which opens RecipesPopup listing the item's
            // ingredients.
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
            // Only MILKTYPE is chosen and SUGAR is left unset. The add is refused with a message
            // naming the missing group, and the item page stays on screen.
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

            // Two Cheesecakes with the same options merge into one line. The total of 11.00 is 2 ×
            // 5.50, the Cheesecake price the card test sees, and the header counts 2 Desserts.
            Assert.Single(Regex.Matches(cart, "\"Cheesecake\""));
            Assert.Contains("\"€ 11.00\"", cart);
            Assert.Contains("\"2  Desserts\"", cart);
        }
    }
}

/*
 * Drives the app as a customer through an AppSession. Each test turns Constants.AndForCustomers on
 * in the constructor and off in Dispose, clears the static table barcode, and signs in with a
 * customer account. It then sends scripted steps (tap, scan, type, back, screen) and checks the
 * returned screen dumps with substring asserts. Some tests reach past the visible UI: they reveal
 * hidden frames, call private handlers by reflection, or swap the server's reply through
 * OrderTests.WithReply, and every such change runs on the device host's looper through Send. Being
 * in the "app" collection keeps xUnit from running these tests in parallel with the others that
 * share the same static state.
 */
using System.Reflection;
using LansaTec.Customviews;
using LansaTec.Helpers;
using LansaTec.Views.MainPage.Buttons;
using Xamarin.Forms;
using Xunit;

namespace LansaTec.Tests
{
    /// <summary>
    /// The customer build's screens: reached when Constants.AndForCustomers is true (as that build sets it) and a
    /// user without a back-office role signs in.
    /// </summary>
    [Collection("app")]
    public class CustomerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this runs before each one. Setting the
        /// flag here and clearing it in Dispose keeps the customer screens confined to this class.
        /// </summary>
        public CustomerTests()
        {
            Constants.AndForCustomers = true;
            // The app's table is static; earlier tests in this process leave theirs, a new app has none.
            LansaTec.ViewModels.CountItemsSqlite.Barcode = "";
        }

        /// <summary>
        /// Runs after every test, including a failing one, so the tests that follow see the staff
        /// screens again.
        /// </summary>
        public void Dispose()
        {
            Constants.AndForCustomers = false;
        }

        /// <summary>
        /// Signs in with the customer account and returns the dump of the screen that follows, so
        /// callers can check where sign-in landed.
        /// </summary>
        static string SignInAsCustomer(AppSession app)
        {
            app.SignIn(user: "eleni", password: "eleni1234");
            return app.Do("screen");
        }

        [Fact]
        public void CustomerSignsInToTheCustomerHomeAndScansATable()
        {
            using var app = new AppSession();

            var home = SignInAsCustomer(app);
            // A customer lands directly on MainPage, with no login popup left on screen and a
            // greeting built from the account's name.
            Assert.Contains("page MainPage", home);
            Assert.DoesNotContain("LoginPopupPage", home);
            Assert.Contains("Welcome Eleni Stavrou", home);

            // The Scan tap followed by a scan step feeds A5 as the scanned code. The table label
            // must then show it, and the Order button must not be marked hidden.
            var scanned = app.Do("tap Scan", "scan A5", "screen");
            Assert.Contains("#NumberofTable \"A5\"", scanned);
            Assert.DoesNotContain("#Orderbtn [tappable] [hidden]", scanned);
        }

        [Fact]
        public void RescannedTableOfTheSameLengthIsTheTableUsed()
        {
            using var app = new AppSession();
            SignInAsCustomer(app);

            // Two codes of equal length are scanned in a row. The later one, B7, must be both on
            // screen and in the static Barcode.
            Assert.Contains("#NumberofTable \"B7\"", app.Do("tap Scan", "scan A5", "tap Scan", "scan B7", "screen"));
            Assert.Equal("B7", LansaTec.ViewModels.CountItemsSqlite.Barcode);
        }

        [Fact]
        public void CustomerOrdersFromTheMenuIntoTheCart()
        {
            using var app = new AppSession();
            SignInAsCustomer(app);

            // No station loaded the menu: the menu page gets it from the server.
            var menu = app.Do("tap Scan", "scan A5", "tap Orderbtn", "screen");
            Assert.Contains("MyLabel #LabelCategory \"Drinks\"", menu);
            Assert.Contains("MyLabel \"Coffee\"", menu);

            // ListSubcategories#0 picks the first subcategory by index. The typed SUGAR choice
            // must reach the cart line next to the table A5 that the scan set.
            app.Do("tap ListSubcategories#0", "tap Espresso", "type SUGAR Medium sugar", "tap Add to cart");
            var cart = app.Do("tap Cardimage", "screen");
            Assert.Contains("page MyCartNew", cart);
            Assert.Contains("MyLabel \"A5\"", cart);
            Assert.Contains("MyLabel \"Espresso\"", cart);
            Assert.Contains("MyLabel \"Medium sugar\"", cart);
        }

        [Fact]
        public void CustomerSeesTheirOpenOrderThenTheCompletedOne()
        {
            using var app = new AppSession();
            SignInAsCustomer(app);
            // OpenBatch places a server-side order for table 1 and customer C300 and returns its
            // invoice number, which is reused below to pay at the POS.
            var number = app.OpenBatch(101, "1", customer: "C300");

            // The pending list shows the server order with its own table, 1, even though the
            // customer scanned A5.
            var pending = app.Do("tap Scan", "scan A5", "tap framepending", "screen");
            Assert.Contains("MyLabel \"Table number: 1\"", pending);
            Assert.Contains("MyLabel \"Espresso\"", pending);

            // Once the batch is paid, last orders lists it as invoice BI000001: 2 espressos at
            // 2.50 each, for a total of 5.00.
            app.PayAtThePos(number, 5.00m);
            var last = app.Do("back", "tap framelastorders", "screen");
            Assert.Contains("page LastOrders", last);
            Assert.Contains("MyLabel \"INV: BI000001\"", last);
            // Carriage returns are stripped so the multi-line expectation matches whatever line
            // ending the dump uses. The indentation mirrors how nested labels are dumped.
            Assert.Contains("MyLabel \"2\"\n      MyLabel \"Espresso\"\n      MyLabel \" € 2.50\"\n      MyLabel \"Total\"\n      MyLabel \"€ 5.00\"", last.Replace("\r", ""));
        }

        [Fact]
        public void CustomerPutsACompletedOrderBackIntoTheCart()
        {
            using var app = new AppSession();
            SignInAsCustomer(app);
            // The menu brings the modifiers the order's own are matched with.
            app.Do("tap Scan", "scan A5", "tap Orderbtn", "back");

            // Its modifiers came without an item code, one free and one charged.
            var reply = "{\"api_response\":{\"response_code\":\"1\",\"response_msg\":\"OK\"},\"total_count_list_invoices\":1,\"list_invoices\":[{\"invoice_header\":"
                + "{\"batch_invoice_number_365\":\"BI000001\",\"batch_invoice_date_utc0\":\"2025-03-05 14:20:00\",\"table_number\":\"1\",\"total_grand\":\"3.00\"},\"list_invoice_details\":["
                + "{\"item_code_365\":\"ESP\",\"item_name\":\"Espresso\",\"line_quantity\":1,\"line_total_grand\":\"3.00\",\"line_comments\":\"\",\"list_modifiers\":["
                + "{\"modifier_name\":\"Medium sugar\",\"charge_amount\":\"0.00\",\"item_code_365\":null},{\"modifier_name\":\"Extra shot\",\"charge_amount\":\"0.50\",\"item_code_365\":null}]}]}]}";
            // The relay serves the JSON above for every call made while the steps run. The page
            // must show one Espresso line at 3.00 with both modifiers, the charged Extra shot
            // included.
            var last = OrderTests.WithReply(app, reply, () => app.Do("tap framelastorders", "screen")).Replace("\r", "");
            Assert.Contains("MyLabel \"Espresso\"\n      MyLabel \" € 3.00\"\n      MyLabel \"Medium sugar\"\n      MyLabel \"Extra shot\"", last);

            // The line's own add (declared hidden) and the whole order's (no button shows it), both refused by the server.
            OrderTests.Reveal(app, e => e is MyFrame { IsVisible: false });
            // Relay.Disconnected answers the way a dropped token would. The page must raise a Not
            // added to Cart alert and, once it is answered, stay on LastOrders.
            Assert.Contains("\"Not added to Cart\": Token is disconnected", OrderTests.WithReply(app, Relay.Disconnected, () => app.Do("tap add")));
            Assert.StartsWith("page LastOrders", app.Do("answer OK", "screen"));
            // The whole-order add has no visible button, so AddOrder invokes its handler directly.
            // The server refuses it the same way.
            Assert.Contains("\"Not added to Cart\": Token is disconnected", OrderTests.WithReply(app, Relay.Disconnected, () => AddOrder(app)));
            Assert.StartsWith("page LastOrders", app.Do("answer OK", "screen"));

            // Added twice, the order keeps its modifiers: one cart line of 2.
            AddOrder(app);
            // The second add merges into the first cart line instead of creating a new one, giving
            // quantity 2. The charged modifier stays on the merged line.
            AddOrder(app);
            var cart = app.Do("tap Cardimage", "screen").Replace("\r", "");
            Assert.Contains("MyLabel \"Quantity:\"\n  MyLabel \"2\"", cart);
            Assert.Contains("MyLabel \"Extra shot\"", cart);
        }

        /// <summary>
        /// Invokes the private AddtoCart handler of the current LastOrders page on the looper, with
        /// the first image whose file is arrow as the sender. It returns the output of a zero wait
        /// step, which carries any alert the handler raised.
        /// </summary>
        static string AddOrder(AppSession app)
        {
            Android.Standin.DeviceHost.Looper.Send(_ => typeof(LastOrders).GetMethod("AddtoCart", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(app.Phone.CurrentPage, new object[] { OrderTests.Find(app.Phone.CurrentPage, e => e is Image { Source: FileImageSource { File: "arrow" } }), EventArgs.Empty }), null);
            return app.Do("wait 0");
        }

        [Fact]
        public void CustomerOpensContactUsAndLogsOutFromTheMenu()
        {
            using var app = new AppSession();
            SignInAsCustomer(app);

            var contact = app.Do("tap menu", "tap Contact us", "screen");
            Assert.Contains("page ContactusPage", contact);
            Assert.Contains("info@harbourview.example", contact);
            Assert.Contains("+357 20 555 010", contact);

            // The location card is declared hidden; shown, its Direction opens the map.
            Android.Standin.DeviceHost.Looper.Send(_ =>
            {
                // Climbs from the Direction button to its nearest enclosing Frame and makes that
                // card visible on the UI thread.
                var card = Find(app.Phone.CurrentPage, "Direction");
                while (card is not Frame)
                    card = card.Parent;
                ((Frame)card).IsVisible = true;
            }, null);
            // Tapping Direction logs a map request carrying the venue name and address.
            Assert.Contains("[Map] Harbourview Diner: Seaside 1000,  Bayside, Harbour Road 12, Cyprus", app.Do("tap Direction"));

            // Back from Contact us returns to MainPage. Log out from the menu ends on
            // ContinuePage.
            Assert.Contains("[screen] MainPage", app.Do("back"));
            Assert.Contains("[screen] ContinuePage", app.Do("tap menu", "tap Log out"));
        }

        /// <summary>
        /// Depth-first search over logical children for the first Button whose Text equals the
        /// given label. It returns null when nothing matches.
        /// </summary>
        static Element Find(Element element, string button) => element is Button { Text: var text } && text == button
            ? element
            : ((IElementController)element).LogicalChildren.Select(child => Find(child, button)).FirstOrDefault(found => found != null);
    }
}

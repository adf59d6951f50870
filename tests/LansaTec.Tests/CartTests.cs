/*
 * Tests of the cart, each run end to end against a fresh AppSession: the test signs in at a
 * station, opens table 1 of the Bar counter, adds items through phone commands, then checks three
 * things. These are what the phone shows, the line the app saved in its SQLite file, and the batch
 * the server holds for that table. Some tests change the server behind the app's back with
 * OpenBatch or PayAtThePos, as another waiter would. Others blank CountItemsSqlite's static
 * Barcode and ID, as the app itself would after losing the table.
 */
using LansaTec.SQLite;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Xunit;

namespace LansaTec.Tests
{
    /// <summary>
    /// Joins the "app" collection, which runs its tests one at a time because the phone and the app
    /// keep static state between commands.
    /// </summary>
    [Collection("app")]
    public class CartTests
    {
        /// <summary>From the menu's top level: two espressos with medium sugar, an extra shot and a comment.</summary>
        static string AddEspressos(AppSession app) => app.Do("tap ListViewCategories#0/Drinks", "tap ListViewCategories#0/Coffee",
            "tap ListTwoinColumn#1/Espresso", "type SUGAR Medium sugar", "tap XSHOT", "tap plus", "type comments no foam", "tap Add to cart");

        /// <summary>The Cost the cart's only line keeps in the phone's database.</summary>
        static string CostOfTheLine()
        {
            // Opens a second connection to the very file the app writes (App.FilePath), so the
            // check sees the stored Cost and not the screen.
            using var conn = new global::SQLite.SQLiteConnection(App.FilePath);
            // Reads the first Db_Cart row only, so callers must have exactly one line in the cart;
            // the Db_Items JSON inside it carries Cost as text, which the callers parse.
            return JsonConvert.DeserializeObject<Db_Items>(conn.Table<Db_Cart>().First().Saved_Items_and_Toppings).Cost;
        }

        [Fact]
        public void CartShowsTheLinesAndChangesThem()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            // Opening the cart before adding anything checks the empty message; back and Orderbtn
            // then return to the menu.
            Assert.Contains("\"Your cart is empty\"", app.Do("tap backbutton", "tap framemycart", "screen"));
            app.Do("back", "tap Orderbtn");
            AddEspressos(app);

            var cart = app.Do("tap Cardimage", "screen");
            Assert.Contains("page MyCartNew", cart);
            Assert.Contains("MyImage source=" + app.Api + "images/100/items/ESP.jpg", cart);
            // Labels are matched in screen order with their indent; removing carriage returns
            // keeps the newline match working whatever line endings the screen text uses.
            Assert.Contains("MyLabel \"Espresso\"\n  MyLabel \"€ 2.50\"\n  MyLabel \"Quantity:\"\n  MyLabel \"2\"", cart.Replace("\r", ""));
            Assert.Contains("MyLabel \"no foam\"", cart);
            Assert.Contains("MyLabel \"Medium sugar\"\n  MyLabel \"Extra shot\"\n  MyLabel \"€ 0.50\"", cart.Replace("\r", ""));
            // Worked total: Espresso 2.50 plus Extra shot 0.50 gives 3.00 a unit, times quantity 2
            // gives 6.00.
            Assert.Contains("MyLabel \"€ 6.00\"", cart);
            Assert.Contains("MyLabel \"2  Coffee\"", cart);

            // Plus raises the quantity to 3, so the total becomes 3 × 3.00 = 9.00, on screen and
            // in the saved Cost alike.
            var more = app.Do("tap plus", "screen");
            Assert.Contains("MyLabel \"€ 9.00\"", more);
            Assert.Contains("MyLabel \"3  Coffee\"", more);
            Assert.Equal(9.00m, decimal.Parse(CostOfTheLine()));
            // Three minus taps from 3 leave quantity 1, not 0: minus stops at one line, and only
            // the bin removes it.
            var one = app.Do("tap minus", "tap minus", "tap minus", "screen");
            Assert.Contains("Quantity:\"\n  MyLabel \"1\"", one.Replace("\r", ""));
            Assert.Contains("MyLabel \"€ 3.00\"", one);
            Assert.Equal(3.00m, decimal.Parse(CostOfTheLine()));

            var none = app.Do("tap bin", "screen");
            Assert.Contains("\"Your cart is empty\"", none);
            Assert.DoesNotContain("Coffee", none);
        }

        [Fact]
        public void TableCommentShowsInTheCartAndTravelsWithTheNewOrder()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);

            // Tapping Comment raises an alert first; answering ADD opens CommnetsPopUp, whose
            // EditorComment text becomes the table note.
            Assert.Contains("\"Comments\": Do you want to add some comments? [ADD] [NO]", app.Do("tap Cardimage", "tap Comment"));
            Assert.Contains("popup CommnetsPopUp", app.Do("answer ADD"));
            var cart = app.Do("type EditorComment window seat", "tap ADD", "screen");
            Assert.Contains("MyLabel \"Table Notes/Comments\"\n  MyLabel \"window seat\"", cart.Replace("\r", ""));

            app.Do("tap Order Now");
            // Table No' 1 of the Bar counter is table_id 101 on the server, the same pairing
            // OpenBatch(101, "1", …) uses.
            var batch = app.OpenBatchOf(101);
            // The one table comment is sent twice, as the invoice header's comments and as
            // table_notes.
            Assert.Contains("\"comments\":\"window seat\"", batch);
            Assert.Contains("\"table_notes\":\"window seat\"", batch);
        }

        [Fact]
        public void OrderOnAFreeTableOpensABatchAndEmptiesTheCart()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);

            var sent = app.Do("tap Cardimage", "tap Order Now", "screen");
            Assert.Contains("page Suggestion", sent);
            Assert.Contains("\"Your Order Was Successfull\"", sent);
            var batch = app.OpenBatchOf(101);
            // The extra shot goes as its own line with the espresso's quantity 2 and empty notes,
            // while the item comment rides on the espresso line.
            Assert.Contains("\"item_code_365\":\"ESP\",\"item_name\":\"Espresso\",\"line_notes\":\"no foam\",\"line_quantity\":2", batch);
            Assert.Contains("\"item_code_365\":\"XSHOT\",\"item_name\":\"Extra shot\",\"line_notes\":\"\",\"line_quantity\":2", batch);
            Assert.Contains("\"total_grand\":\"6.00\"", batch);

            Assert.Contains("page StaffMainPage", app.Do("back", "screen"));
            // After a successful order the table is marked occupied, and reopening it shows an
            // empty cart.
            Assert.Contains("MyLabel \"No' 1\"\n                MyLabel \"occupied\"", app.Do("tap Framescan", "screen").Replace("\r", ""));
            Assert.Contains("\"Your cart is empty\"", app.Do("tap ListTwoinColumn#0/No' 1", "tap framemycart", "screen"));
        }

        [Fact]
        public void CartTotalCountsChargedIngredients()
        {
            // UseIngredients turns on charged ingredients, which the 12.50 for the pepperoni pizza
            // must include on screen and in the batch.
            using var app = new AppSession(new Dictionary<string, string> { ["UseIngredients"] = "True" });
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn", "tap ListViewCategories#1/Food", "tap ListViewCategories#0/Pizza", "tap ListTwoinColumn#1/Pizza Pepperoni", "tap Add to cart");

            Assert.Contains("MyLabel \"€ 12.50\"", app.Do("tap Cardimage", "screen"));
            app.Do("tap Order Now");
            Assert.Contains("\"total_grand\":\"12.50\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void CartOpenedTwiceSendsTheOrderOnceAfterTheTableInfo()
        {
            // With TAbleInfoAfter the table details popup comes when the order is sent, not when
            // the table is picked.
            using var app = new AppSession(new Dictionary<string, string> { ["TAbleInfoAfter"] = "True" });
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);

            // The cart is opened, left and opened again before Order Now; the order must still be
            // sent once, after Select on the popup.
            Assert.Contains("popup TableInfoPopUp", app.Do("tap Cardimage", "back", "tap Cardimage", "tap Order Now"));
            var sent = app.Do("tap Select", "screen");
            Assert.Contains("\"Your Order Was Successfull\"", sent);
            Assert.DoesNotContain("[alert]", sent);
            // A total of 6.00 matches one send of the two espressos.
            Assert.Contains("\"total_grand\":\"6.00\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void OrderAtOneStationKeepsTheCartOfAnother()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            // Three back taps lead from the menu to the staff hub, where Log out keeps the Bar
            // cart in the database.
            app.Do("tap backbutton", "tap backbutton", "tap backbutton", "tap menu", "tap Log out");

            app.SignInAtStation("Restaurant");
            app.OpenTable(1);
            app.Do("tap Orderbtn", "tap ListViewCategories#0/Drinks", "tap ListViewCategories#0/Coffee", "tap ListTwoinColumn#0/Espresso",
                "type SUGAR Sweet", "tap Add to cart");
            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));

            app.Do("tap MyButton", "tap menu", "tap Log out");
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            // The Restaurant order emptied only its own cart: the Bar table's line with "no foam"
            // is still there.
            Assert.Contains("MyLabel \"no foam\"", app.Do("tap framemycart", "screen"));
        }

        [Fact]
        public void StaticVatTakesItsPercentageNotItsCode()
        {
            // staticVAT makes every line use the given VAT; the test name says the 19 percentage,
            // not the code S, must reach the totals.
            using var app = new AppSession(new Dictionary<string, string> { ["staticVAT"] = "True", ["vatcode"] = "S", ["vatperc"] = "19" });
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn", "tap ListViewCategories#1/Food", "tap ListViewCategories#0/Pizza", "tap ListTwoinColumn#1/Pizza Pepperoni", "tap XBACON", "tap Add to cart");
            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));

            app.Do("tap MyButton", "tap Framescan", "tap ListTwoinColumn#0/No' 1", "tap Orderbtn", "tap ListViewCategories#1/Food", "tap ListViewCategories#0/Pizza",
                "tap ListTwoinColumn#0/Pizza Margherita", "tap XCHEESE", "tap Add to cart");
            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));
            // Both pizza orders land in one batch, so 23.00 covers the two of them.
            Assert.Contains("\"total_grand\":\"23.00\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void OrderOnAnOccupiedTableIsAddedToItsBatch()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            app.Do("tap Cardimage", "tap Order Now", "tap MyButton");
            // The batch number is the 8 characters after batch_invoice_number_365, read before the
            // second order to prove it is reused.
            var number = app.OpenBatchOf(101).Split("\"batch_invoice_number_365\":\"")[1].Substring(0, 8);

            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1", "tap Orderbtn", "tap ListViewCategories#1/Food", "tap ListViewCategories#0/Pizza",
                "tap ListTwoinColumn#1/Pizza Pepperoni", "tap XBACON", "tap Add to cart");
            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));

            var batch = app.OpenBatchOf(101);
            Assert.Contains("\"batch_invoice_number_365\":\"" + number + "\"", batch);
            Assert.Contains("\"item_code_365\":\"ESP\"", batch);
            Assert.Contains("\"item_code_365\":\"PEPP\"", batch);
            // 18.50 is the first order's 6.00 plus 12.50 for the pizza with bacon.
            Assert.Contains("\"total_grand\":\"18.50\"", batch);
        }

        [Fact]
        public void TableTakenMeanwhileGetsTheOrderAddedToItsOpenBatch()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            // Another waiter opens a batch on table 101 after the app picked the table while it
            // was free; the app's order must join that batch, so both items appear.
            app.OpenBatch(101, "1", "COLA", 1, 2.00m);

            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));
            var batch = app.OpenBatchOf(101);
            Assert.Contains("\"item_code_365\":\"COLA\"", batch);
            Assert.Contains("\"item_code_365\":\"ESP\"", batch);
        }

        [Fact]
        public void BatchClosedMeanwhileGetsTheOrderANewBatch()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            // The other waiter's batch exists before the table is picked and is paid in full at
            // the POS (1 × 2.00) before Order Now.
            var closed = app.OpenBatch(101, "1", "COLA", 1, 2.00m);
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            app.PayAtThePos(closed, 2.00m);

            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Cardimage", "tap Order Now", "screen"));
            var batch = app.OpenBatchOf(101);
            // The closed batch's number must not appear: the order opens a new batch instead of
            // writing into the paid one.
            Assert.DoesNotContain(closed, batch);
            Assert.Contains("\"item_code_365\":\"ESP\"", batch);
        }

        [Fact]
        public void CartWithoutATableAsksForOne()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            // Blanking Barcode before the cart opens gives the Table required alert; after OK the
            // cart still shows the espresso, so nothing is lost.
            CountItemsSqlite.Barcode = "";   // the table dropped while the menu was open

            var cart = app.Do("tap Cardimage", "tap Order Now");
            Assert.Contains("\"Table required\": Please go back and select table  [OK]", cart);
            Assert.Contains("MyLabel \"Espresso\"", app.Do("answer OK", "screen"));
        }

        [Fact]
        public void CartOpenWhenAnOrderResetTheTableAbortsWithAnAlert()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.OpenTable(1);
            app.Do("tap Orderbtn");
            AddEspressos(app);
            app.Do("tap Cardimage");
            // Here both statics are blanked while the cart is already open, which stops Order Now
            // with the table id empty alert instead.
            CountItemsSqlite.Barcode = "";   // a successful order elsewhere reset the table
            CountItemsSqlite.ID = "";

            Assert.Contains("table id empty", app.Do("tap Order Now"));
            Assert.Contains("MyLabel \"Espresso\"", app.Do("answer OK", "screen"));
        }
    }
}

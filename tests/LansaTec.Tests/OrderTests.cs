/*
 * Covers the staff side of ordering and paying. A helper orders one espresso on a Bar table
 * through the cart; the tests then work the pending-orders page, the bill popup, cash and card
 * payments, and the receipt PDF. Server state is set up or read through AppSession helpers
 * (OpenBatch, PayAtThePos, OpenBatchOf). WithReply swaps in a relay that answers every call with
 * canned JSON, for replies the usual server never gives. Card payments show up as a vivapayclient
 * URL in the step output, and their result comes back when a test opens the callback URL.
 * WithReply, Reveal and Find are internal so that CustomerTests can reuse them.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LansaTec.Helpers;
using LansaTec.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class OrderTests
    {
        /// <summary>
        /// Callback URL for an approved sale of 2.50 with a 2.00 tip, both given in cents, on
        /// invoice BI000001. Other tests build the unsuccessful and declined replies from it by
        /// string replacement.
        /// </summary>
        const string Approved = "open mycallbackscheme://result?status=success&result=Approved&message=Transaction_successful(0)&action=sale"
            + "&clientTransactionId=BI000001&rrn=123&cardType=VISA&amount=250&tipAmount=200&verificationMethod=PIN";

        /// <summary>
        /// From the staff hub: an espresso with medium sugar ordered through the cart on Bar table N,
        /// then back on the hub with that table picked again.
        /// </summary>
        static void OrderEspresso(AppSession app, int table)
        {
            app.OpenTable(table);
            // Rows are picked by index, with the expected label after the slash, so #1/Espresso is
            // the second Coffee tile.
            app.Do("tap Orderbtn", "tap ListViewCategories#0/Drinks", "tap ListViewCategories#0/Coffee", "tap ListTwoinColumn#1/Espresso",
                "type SUGAR Medium sugar", "tap Add to cart", "tap Cardimage");
            Assert.Contains("\"Your Order Was Successfull\"", app.Do("tap Order Now", "screen"));
            // On the table picker, table N is row N-1; for example, table 1 is
            // ListTwoinColumn#0/No' 1.
            app.Do("tap Go to Main Page", "tap Framescan", $"tap ListTwoinColumn#{table - 1}/No' {table}");
        }

        /// <summary>
        /// Runs the steps with the app pointed at a relay that answers every call with the back
        /// office's reply as given (lines the stand-in server never holds), then points it back.
        /// </summary>
        internal static string WithReply(AppSession app, string reply, Func<string> steps)
        {
            // The relay is disposed when the steps return or throw, which points the app back at
            // its usual server.
            using (new Relay(app, null, reply))
                return steps();
        }

        /// <summary>Shows the first element of the current page that matches, as a build that shows it would.</summary>
        internal static void Reveal(AppSession app, Func<Element, bool> match) => Android.Standin.DeviceHost.Looper.Send(_ =>
        {
            // Climbs from the match to the nearest VisualElement, since only those carry
            // IsVisible. This runs on the looper because it changes the UI.
            var element = Find(app.Phone.CurrentPage, match);
            while (element is not VisualElement)
                element = element.Parent;
            ((VisualElement)element).IsVisible = true;
        }, null);

        /// <summary>
        /// Depth-first search over LogicalChildren, returning the first match in tree order, or
        /// null.
        /// </summary>
        internal static Element Find(Element element, Func<Element, bool> match) => match(element)
            ? element
            : ((IElementController)element).LogicalChildren.Select(child => Find(child, match)).FirstOrDefault(found => found != null);

        /// <summary>
        /// Turns on payments and tips, so the bill popup offers the Cash and Card Payment paths and
        /// the tip buttons.
        /// </summary>
        static AppSession Payments() => new AppSession(new Dictionary<string, string> { ["AllowPayment"] = "True", ["AllowTips"] = "True" });

        [Fact]
        public void PendingOrdersListTheTableOrderAndTheArrowFoldsIt()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);

            var pending = app.Do("tap framepending", "screen");
            Assert.Contains("page PendingOrders", pending);
            // The order header shows the table and today's date as dd/MM/yyyy, so the expected
            // text reads the clock the same way.
            Assert.Contains("MyLabel \"Table number: 1\"\n  MyLabel \"" + DateTime.Now.ToString("dd/MM/yyyy") + "\"", pending.Replace("\r", ""));
            // Line layout: quantity, name, price with a leading space, then each modifier.
            Assert.Contains("MyLabel \"1\"\n    MyLabel \"Espresso\"\n    MyLabel \" € 2.50\"\n    MyLabel \"Medium sugar\"", pending.Replace("\r", ""));
            Assert.Contains("MyLabel \"Total\"\n  MyLabel \"€ 2.50\"", pending.Replace("\r", ""));
            // Tapping the arrow folds the order, which removes its lines from the dump.
            Assert.DoesNotContain("MyLabel \"Espresso\"", app.Do("tap arrow", "screen"));
        }

        [Fact]
        public void PendingOrdersOfAPaidTableSayThereAreNone()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            // Closes invoice BI000001 at the POS for its full 2.50, so the table has no pending
            // order left.
            app.PayAtThePos("BI000001", 2.50m);

            Assert.Contains("There are no orders available", app.Do("tap framepending", "screen"));
        }

        [Fact]
        public void TappedLineGoesBackToTheCartThroughTheQuantityPopup()
        {
            // ShowPopUpOnAdditems makes a tapped pending line open the quantity popup, and its
            // preset button D3 sets quantity 3.
            using var app = new AppSession(new Dictionary<string, string> { ["ShowPopUpOnAdditems"] = "True", ["UseDefautlQuantity"] = "True" });
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);

            // Opened a second time: only the page on screen takes the popup's answer.
            Assert.Contains("popup SelectQuantityPoPup", app.Do("tap framepending", "back", "tap framepending", "tap Espresso", "screen"));
            // mButton confirms the quantity. The cart icon's counter and the cart line then both
            // read 3, and the line keeps its sugar modifier.
            Assert.Contains("[toast Long] Item was added to your Cart", app.Do("tap D3", "tap mButton"));
            Assert.Contains("Image source=countitem\n    MyLabel \"3\"", app.Do("screen").Replace("\r", ""));
            var cart = app.Do("tap cart", "screen");
            Assert.Contains("MyLabel \"Espresso\"\n  MyLabel \"€ 2.50\"\n  MyLabel \"Quantity:\"\n  MyLabel \"3\"", cart.Replace("\r", ""));
            Assert.Contains("MyLabel \"Medium sugar\"", cart);
        }

        [Fact]
        public void RejectedLinesAreTakenOffTheTotalOnce()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            // Gives table 1 a server order before its page opens. What the page shows below comes
            // from WithReply's JSON.
            app.OpenBatch(101, "1");
            app.OpenTable(1);

            // Two rejected espressos (merged), a third one still pending; no comments, and modifiers without an item code.
            static string Line(string item, string name, int quantity, string price, string total, string status, string modifier, string charge) =>
                "{\"item_code_365\":\"" + item + "\",\"item_name\":\"" + name + "\",\"line_quantity\":" + quantity + ",\"price_including_vat\":\"" + price
                + "\",\"line_total_grand\":\"" + total + "\",\"is_modifier\":false,\"is_subitem\":false,\"line_comments\":null,\"status_code_365\":\"" + status
                + "\",\"rejected\":" + (status == "REJECTED" ? "true" : "false") + ",\"list_modifiers\":[{\"modifier_name\":\"" + modifier + "\",\"charge_amount\":\"" + charge + "\",\"item_code_365\":null}]}";
            // Espresso lines of 2 and 1 are rejected, while 1 espresso and a 3.60 cappuccino are
            // pending. The header total of 13.60 is the sum of all four line totals: 5.00 + 2.50 +
            // 2.50 + 3.60.
            var reply = "{\"api_response\":{\"response_code\":\"1\",\"response_msg\":\"OK\"},\"total_count_list_invoices\":1,\"list_invoices\":[{\"invoice_header\":"
                + "{\"batch_invoice_number_365\":\"BI000001\",\"batch_invoice_date_utc0\":\"2025-03-05 14:20:00\",\"table_number\":\"1\",\"total_grand\":\"13.60\"},\"list_invoice_details\":["
                + Line("ESP", "Espresso", 2, "2.50", "5.00", "REJECTED", "Medium sugar", "0.00") + "," + Line("ESP", "Espresso", 1, "2.50", "2.50", "REJECTED", "Medium sugar", "0.00") + ","
                + Line("ESP", "Espresso", 1, "2.50", "2.50", "PENDING", "Medium sugar", "0.00") + "," + Line("CAP", "Cappuccino", 1, "3.60", "3.60", "PENDING", "Oat milk", "0.40") + "]}]}";

            var pending = WithReply(app, reply, () => app.Do("tap framepending", "screen")).Replace("\r", "");
            // The two rejected lines merge into one row of 3, and the pending espresso stays its
            // own row.
            Assert.Contains("MyLabel \"3\"\n    MyLabel \"Espresso\"\n    MyLabel \" € 2.50\"", pending);
            Assert.Contains("MyLabel \"1\"\n    MyLabel \"Espresso\"\n    MyLabel \" € 2.50\"", pending);
            // The total is 13.60 less the rejected 7.50, taken off once, which gives 6.10.
            Assert.Contains("MyLabel \"Total\"\n  MyLabel \"€ 6.10\"", pending);

            // The lines have no comments: the second tap adds to the cart row of the first.
            Assert.Contains("Image source=countitem\n    MyLabel \"6\"", app.Do("tap Espresso", "tap Espresso", "screen").Replace("\r", ""));
        }

        [Fact]
        public void WholePendingOrderGoesToTheCartAgainAndAgain()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending");
            // The order's Add button is declared hidden.
            Reveal(app, e => e is Button { Text: "Add" });

            // Each tap adds the whole order to the cart again.
            Assert.Contains("[toast Long] Item was added to your Cart", app.Do("tap Add"));
            Assert.Contains("[toast Long] Item was added to your Cart", app.Do("tap Add"));

            // A disconnected-token reply raises Not added to Cart. Answering OK leaves the page in
            // place.
            var refused = WithReply(app, Relay.Disconnected, () => app.Do("tap Add"));
            Assert.Contains("\"Not added to Cart\": Token is disconnected", refused);
            Assert.StartsWith("page PendingOrders", app.Do("answer OK", "screen"));
        }

        [Fact]
        public void LineOfAnItemNoLongerSoldCanBeTappedAgain()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            // The order holds a line for XMASLOG, an item the app cannot find. Both taps must
            // toast Item not found, so the first failure leaves the line tappable.
            app.OpenBatch(101, "1", item: "XMASLOG", quantity: 1, price: 7.00m);
            app.OpenTable(1);

            Assert.Contains("[toast Long] Item not found", app.Do("tap framepending", "tap Christmas log"));
            Assert.Contains("[toast Long] Item not found", app.Do("tap Christmas log"));
        }

        [Fact]
        public void BillWithATipIsPaidInCashAndFreesTheTable()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);

            // After € 2.00 Tips is chosen, the popup offers € 1.00 and shows a cost of 2.50 and a
            // total of 4.50.
            var card = app.Do("tap framepending", "tap Request Bill", "tap Card Payment", "tap € 2.00 Tips", "screen");
            Assert.Contains("MyButton \"€ 1.00 Tips\"", card);
            Assert.Contains("MyLabel \"Cost amount : € 2.50\"", card);
            Assert.Contains("MyLabel \"Total amount : € 4.50\"", card);
            // The typed 3 replaces the chosen tip: 2.50 + 3 = 5.50.
            Assert.Contains("MyLabel \"Total amount : € 5.50\"", app.Do("type MyEntry 3", "screen"));

            // Cancel leaves the card screen, and Cash, Payed and Okay lead to the Payed?
            // confirmation.
            Assert.Contains("\"Payed?\"", app.Do("tap Cancel", "tap Cash", "tap Payed", "answer Okay"));
            // YES reports success. OpenBatchOf(101) then answers with response code 500, the reply
            // of a table whose batch is no longer open.
            Assert.Contains("Payment was Succeful", app.Do("answer YES", "screen"));
            Assert.Contains("\"response_code\":\"500\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void PaymentTheServerRefusesAsksToCloseTheTableAtThePos()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending", "tap Request Bill", "tap Cash");
            // The bill is opened first and the batch closed at the POS afterwards, so the app's
            // payment reaches an order the server already closed.
            app.PayAtThePos("BI000001", 2.50m);

            var refused = app.Do("tap Payed", "answer Okay", "answer YES", "screen");
            Assert.Contains("must be closed from POS", refused);
            Assert.Contains("is already closed", refused);
        }

        [Fact]
        public void RequestBillWithoutPaymentsOpensTheReceiptPdf()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);

            // Without AllowPayment, Request Bill writes the receipt PDF under the phone's storage
            // root and hands it to a chooser as application/pdf.
            var shown = app.Do("tap framepending", "tap Request Bill");
            Assert.Contains("[chooser \"Choose App\"]", shown);
            Assert.Contains("typ=application/pdf", shown);
            var file = Path.Combine(app.Phone.Root, "storage", "emulated", "0", "Syncfusion", "Receipt No-BI000001.pdf");
            Assert.Contains(file, shown);

            // pdftotext, run as an external process with -layout, turns the file back into text.
            // The regexes below allow any spacing the layout puts between columns.
            var text = Process.Start(new ProcessStartInfo("pdftotext", $"-layout \"{file}\" -") { RedirectStandardOutput = true }).StandardOutput.ReadToEnd();
            Assert.Contains("Inovice : BI000001", text);
            Assert.Contains("Date :" + DateTime.Now.ToString("dd/MM/yyyy"), text);
            Assert.Contains("Software by", text);
            Assert.Matches(@"Espresso\s+€ 2\.50\s+1\s+2\.50", text);
            Assert.Matches(@"Total Amount :\s+€ 2\.50", text);
        }

        [Fact]
        public void ReceiptOfAnOrderWhoseLinesWereAllRejectedOpens()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending");

            // The kitchen rejected the espresso (the replacement server never rejects a line).
            PendingOrdersViewModel.LastordersStatic[0].Details.ForEach(line => line.rejected = true);
            // The lines are marked rejected in the static list the pending page keeps, after it
            // loaded, so Request Bill works on an order with no accepted line.
            Assert.Contains("[chooser \"Choose App\"]", app.Do("tap Request Bill"));
        }

        [Fact]
        public void LogoThatCannotBeDownloadedIsTheAppsOwn()
        {
            using var app = new AppSession();
            // Points ImagesUrl at a path that cannot be downloaded, so ImgLogo falls back to the
            // app's own logo file.
            Settings.ImagesUrl = app.Api + "missing?";

            Assert.Equal("logo", ((FileImageSource)HelperFuction.ImgLogo().Source).File);
        }

        [Fact]
        public void ApprovedCardReplyIsReportedAndFreesTheTable()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);

            // The Payment tap emits the vivapayclient URL with the amount and tip in cents: 250
            // and 200 for 2.50 and 2.00. The tip must be that amount, never the AllowTips
            // setting's text.
            var sent = app.Do("tap framepending", "tap Request Bill", "tap Card Payment", "tap € 2.00 Tips", "tap Payment");
            Assert.Contains("vivapayclient://pay/v1?", sent);
            Assert.Contains("clientTransactionId=BI000001&amount=250&tipAmount=200&", sent);
            Assert.DoesNotContain("tipAmount=True", sent);

            // Opening the approved callback completes the sale, and the batch is then no longer
            // open on the server.
            var paid = app.Do(Approved, "screen");
            Assert.Contains("Payment was Succeful", paid);
            Assert.Contains("\"response_code\":\"500\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void UnsuccessfulCardMessageIsNotReportedAsPaid()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending", "tap Request Bill", "tap Card Payment", "tap Payment");

            // Only the message turns unsuccessful while result stays Approved. The app must not
            // report the payment, and batch BI000001 must stay open.
            var failed = app.Do(Approved.Replace("Transaction_successful", "Transaction_unsuccessful"), "screen");
            Assert.DoesNotContain("Payment was Succeful", failed);
            Assert.Contains("\"batch_invoice_number_365\":\"BI000001\"", app.OpenBatchOf(101));
        }

        [Fact]
        public void CardPaymentAsksForTheOrderTheBillWasOpenedFor()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            // A second batch is opened on table 2, and its number goes to a BillingPopUp pushed
            // directly with a 5.00 total. The card request must carry that number and 500, not the
            // first order's values.
            var other = app.OpenBatch(102, "2");
            app.Do("tap framepending");

            Android.Standin.DeviceHost.Looper.Send(_ => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(
                new LansaTec.Views.Popup.BillingPopUp("€ 5.00", other)), null);
            Assert.Contains($"clientTransactionId={other}&amount=500&", app.Do("tap Card Payment", "tap Payment"));
        }

        [Fact]
        public void CashPaymentThatFailsShowsPaymentFailed()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending", "tap Request Bill", "tap Cash");

            // The receipt cannot be printed: the pending list was emptied meanwhile.
            Android.Standin.DeviceHost.Looper.Send(_ => LansaTec.ViewModels.PendingOrdersViewModel.LastordersStatic.Clear(), null);
            // Payed and Okay then try the receipt and end on PAYMENT FAILED.
            Assert.Contains("MyLabel \"PAYMENT FAILED\"", app.Do("tap Payed", "answer Okay", "screen"));
        }

        [Fact]
        public void QuantityPresetResetsTheColoursOnce()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["ShowPopUpOnAdditems"] = "True", ["UseDefautlQuantity"] = "True" });
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending", "tap Espresso");
            var popup = app.Phone.CurrentPage;

            // The wait lets any delayed colour reset from the preset run. D1 is then painted red,
            // and the second wait checks that nothing resets it again.
            app.Do("tap D3", "tap mButton", "wait 2000");
            var d1 = (Xamarin.Forms.Button)popup.FindByName("D1");
            Android.Standin.DeviceHost.Looper.Send(_ => d1.BackgroundColor = Xamarin.Forms.Color.Red, null);
            app.Do("wait 1000");
            Assert.Equal(Xamarin.Forms.Color.Red, d1.BackgroundColor);
        }

        [Fact]
        public void DeclinedCardReplyShowsPaymentFailedAndLeavesTheBatchOpen()
        {
            using var app = Payments();
            app.SignInAtStation("Bar");
            OrderEspresso(app, 1);
            app.Do("tap framepending", "tap Request Bill", "tap Card Payment", "tap Payment");

            // Both result and message are turned to declined. The app shows PAYMENT FAILED and the
            // batch stays open.
            var failed = app.Do(Approved.Replace("result=Approved", "result=Declined").Replace("successful", "declined"), "screen");
            Assert.Contains("MyLabel \"PAYMENT FAILED\"", failed);
            Assert.Contains("\"batch_invoice_number_365\":\"BI000001\"", app.OpenBatchOf(101));
            // Try again sends the same invoice and the same 250 amount.
            Assert.Contains("clientTransactionId=BI000001&amount=250&", app.Do("tap Try again", "tap Payment"));
        }
    }
}

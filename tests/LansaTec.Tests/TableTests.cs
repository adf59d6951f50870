/*
 * Table handling after sign-in at Bar. It covers opening occupied and free tables from the floor
 * list, the number frame or a scanned code, and linking a customer and a head count in the table
 * details popup. It also covers search messages, the profile page, log-out, confirming the same
 * station again, and options passed to AppSession such as TAbleInfoAfter, scantable, ShowStock,
 * TAbleSecondway and Delay. Tests check both the screen text returned by Do and static state in
 * CountItemsSqlite such as CustomerCode, Tablename and PeopleonTable. One test sets
 * Connectivity.NetworkAccess and restores it in finally, and another measures real elapsed time.
 */
using System.Diagnostics;
using LansaTec.Resources;
using LansaTec.ViewModels;
using LansaTec.Views.Popup;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class TableTests
    {
        [Fact]
        public void OccupiedTableIsTakenAtOnce()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            // A batch for 102 / "2" with 3 people is opened first, so that table shows as occupied
            // on the floor.
            app.OpenBatch(102, "2", people: 3);

            var floor = app.Do("tap Framescan", "screen");
            Assert.Contains("MyLabel \"Bar counter\"", floor);
            Assert.Contains("MyLabel \"occupied\"", floor);

            // "#1/No' 2" addresses the row at index 1 by its text. An occupied table must go
            // straight to the hub, with pending and order enabled and the batch's 3 people.
            var hub = app.Do("tap ListTwoinColumn#1/No' 2", "screen");
            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("#NumberofTable \"No' 2\"", hub);
            Assert.DoesNotContain("#framepending [tappable] [disabled]", hub);
            Assert.DoesNotContain("#Orderbtn [tappable] [hidden]", hub);
            Assert.Equal(3, CountItemsSqlite.PeopleonTable);
        }

        [Fact]
        public void FreeTableFromTheNumberFrameOpensTheTableDetails()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");

            // A free table opened from the number frame must first show its details popup, and
            // only Select leads to the hub.
            Assert.Contains("#tablenumber \"No' 1\"", app.Do("tap FrameofNumber", "tap ListTwoinColumn#0/No' 1", "screen"));
            var hub = app.Do("tap Select", "screen");

            Assert.Contains("#NumberofTable \"No' 1\"", hub);
            // A newly opened free table has the pending frame disabled, while the cart frame and
            // the order button stay available.
            Assert.Contains("#framepending [tappable] [disabled]", hub);
            Assert.DoesNotContain("#framemycart [tappable] [disabled]", hub);
            Assert.DoesNotContain("#Orderbtn [tappable] [hidden]", hub);
        }

        [Fact]
        public void WithTableInfoAfterAFreeTableTakesTheDefaultCustomer()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["TAbleInfoAfter"] = "True" });
            app.SignInAtStation("Bar");

            // With TAbleInfoAfter on, tapping a free table must lead directly to the hub and set
            // CASH01 as the customer.
            var hub = app.Do("tap Framescan", "tap ListTwoinColumn#2/No' 3", "screen");

            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("#NumberofTable \"No' 3\"", hub);
            Assert.Equal("CASH01", CountItemsSqlite.CustomerCode);
        }

        [Fact]
        public void ScannedTableIdFindsTheTable()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["scantable"] = "True" });
            app.SignInAtStation("Bar");

            Assert.Contains("#ButtonTables \"Scan Table\"", app.Do("screen"));
            Assert.Contains("[screen] ZXingScannerPage", app.Do("tap Framescan"));
            // "scan 104" gives the scanner page a code, which must open the details popup for No'
            // 4.
            var details = app.Do("scan 104", "screen");

            Assert.Contains("popup TableInfoPopUp", details);
            Assert.Contains("#tablenumber \"No' 4\"", details);
            Assert.Contains("#NumberofTable \"No' 4\"", app.Do("tap Select", "screen"));
        }

        [Fact]
        public void UnknownScannedCodeChangesNothing()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["scantable"] = "True" });
            app.SignInAtStation("Bar");

            // An unknown code must bring back the hub with no table number and the order button
            // hidden.
            var hub = app.Do("tap Framescan", "scan 999", "screen");

            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("#NumberofTable \"\"", hub);
            Assert.Contains("#Orderbtn [tappable] [hidden]", hub);
        }

        [Fact]
        public void TableDetailsLinkAPickedCustomerAndThePeople()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1");

            // A name search must list both matching customers, and picking the first one fills
            // cnameentry.
            var found = app.Do("type SearchEntry Maria", "tap Search", "screen");
            Assert.Contains("MyLabel \"Maria Georgiou\"", found);
            Assert.Contains("MyLabel \"Maria Christou\"", found);

            Assert.Contains("#cnameentry \"Maria Georgiou\"", app.Do("tap ListCustomers#0/Maria Georgiou", "screen"));
            // Select must store the picked customer's code, its name as Tablename and the 4 people
            // typed.
            Assert.Contains("#NumberofTable \"No' 1\"", app.Do("type Peopleentry 4", "tap Select", "screen"));
            Assert.Equal("C101", CountItemsSqlite.CustomerCode);
            Assert.Equal("Maria Georgiou", CountItemsSqlite.Tablename);
            Assert.Equal(4, CountItemsSqlite.PeopleonTable);
        }

        [Fact]
        public void PeopleThatAreNotANumberSeatOne()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1");

            // A head count that is not a number must fall back to 1.
            Assert.Contains("#NumberofTable \"No' 1\"", app.Do("type Peopleentry two", "tap Select", "screen"));
            Assert.Equal(1, CountItemsSqlite.PeopleonTable);
        }

        [Fact]
        public void CompanyAndTelephoneSearchesFindTheirCustomer()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1");

            // radioSurname finds the customer by the company text here, and radioTel finds another
            // customer by the 8-digit number.
            Assert.Contains("MyLabel \"Blue Sea Ltd\"", app.Do("tap radioSurname", "type SearchEntry Blue", "tap Search", "screen"));
            app.Do("tap ListCustomers#0/Blue Sea Ltd");
            Assert.Contains("MyLabel \"George Charalambous\"", app.Do("tap radioTel", "type SearchEntry 99887766", "tap Search", "screen"));
        }

        [Fact]
        public void SearchChecksShowTheirMessages()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1");

            // An empty search, a search with no hit, and a telephone search with only four digits
            // must each show their own AppStrings message.
            Assert.Contains(AppStrings.EmptySearch, app.Do("tap Search", "screen"));
            Assert.Contains(AppStrings.NoResult, app.Do("type SearchEntry Zzyzx", "tap Search", "screen"));
            Assert.Contains(AppStrings.Morethan8, app.Do("tap radioTel", "type SearchEntry 9912", "tap Search", "screen"));
        }

        [Fact]
        public void ProfileShowsTheSignedInCustomer()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");

            var profile = app.Do("tap menu", "tap Profile", "screen");

            Assert.Contains("page ProfilePage", profile);
            // The loyalty points and their label are expected on consecutive lines.
            Assert.Contains("120\nLoyalty points", profile);
            // "/" in a custom date format is the current culture's date separator, so the expected
            // text is built the same way the page renders it.
            foreach (var shown in new[] { "W001", "Female", new DateTime(1990, 3, 7).ToString("dd/MM/yyyy"), "99100001", "anna@example.test" })
                Assert.Contains($"MyLabel \"{shown}\"", profile);
        }

        [Fact]
        public void LogOutClearsTheTableAndANewSignInWorks()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");
            app.Do("tap Framescan", "tap ListTwoinColumn#0/No' 1", "tap Select");

            // Log out must return to the start page, and signing in again at Restaurant must show
            // the hub with an empty table number.
            Assert.Contains("page ContinuePage", app.Do("tap menu", "tap Log out", "screen"));
            var hub = app.SignInAtStation("Restaurant") + app.Do("screen");

            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("#NumberofTable \"\"", hub);
        }

        [Fact]
        public void ConfirmingTheSameStationAgainKeepsEachTableOnce()
        {
            using var app = new AppSession();
            app.SignInAtStation("Bar");

            // Tapping mButton twice confirms the same station again. Single demands exactly one
            // Bar station with exactly one compartment, which must still hold 4 tables and no
            // duplicates.
            app.Do("tap menu", "tap Stations", "tap mButton", "tap mButton");
            var bar = CountItemsSqlite.stores.SelectMany(s => s.Station).Single(s => s.Stationname == "Bar");
            Assert.Equal(4, bar.Compartment.Single().List_Tables.Count);
        }

        [Fact]
        public void StockOnOrderLeavesTheMenuItemsAsLoaded()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["ShowStock"] = "True" });
            app.SignInAtStation("Bar");
            var loaded = CountItemsSqlite.allitems.Count;
            app.OpenTable(1);

            // With ShowStock on, opening the order page, leaving it and opening it again must not
            // change the number of loaded menu items.
            app.Do("tap Orderbtn", "tap backbutton", "tap Orderbtn");
            Assert.Equal(loaded, CountItemsSqlite.allitems.Count);
        }

        [Fact]
        public void OfflineTablesOfTheSecondWayKeepTheStores()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["TAbleSecondway"] = "True" });
            app.SignInAtStation("Bar");
            // Network access is set to none only inside the try, so the finally block puts it back
            // even if an assertion fails.
            Connectivity.NetworkAccess = NetworkAccess.None;
            try
            {
                Assert.Contains(AppStrings.NoInternet, app.Do("tap Framescan", "screen"));
                var popup = PopupNavigation.Instance.PopupStack.OfType<TableSelectionPopUp>().Single();
                // The offline popup must be bound to the same stores object already loaded, not to
                // a new list.
                Assert.Same(CountItemsSqlite.stores, ((TablesViewModel)popup.BindingContext).Tables);
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void TableDelayOfTheSecondWayLeavesThePhoneResponsive()
        {
            using var app = new AppSession(new Dictionary<string, string> { ["TAbleSecondway"] = "True", ["Delay"] = "10" });
            app.SignInAtStation("Bar");

            // With Delay 10, tapping the floor must return within 6000 ms, and after a wait of
            // 10000 the table list must show No' 1.
            var watch = Stopwatch.StartNew();
            app.Do("tap Framescan");
            Assert.InRange(watch.ElapsedMilliseconds, 0, 6000);
            Assert.Contains("No' 1", app.Do("wait 10000", "screen"));
        }
    }
}

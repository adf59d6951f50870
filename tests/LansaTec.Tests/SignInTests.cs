/*
 * End-to-end sign-in checks run through AppSession: the start screen, staff sign-in, the station
 * popup, remembered credentials, the demo account, a token held on a second phone, and the
 * refusals the login shows. SignIn, SignInAtStation and Do return the screen text produced along
 * the way, and the tests assert on that text. Some tests create a Relay with the session, an
 * endpoint name and a reply, and dispose it at the end through using. Several tests also read
 * static fields in SaveDepData, CountItemsSqlite and ModifiersClass, which keep their values
 * across tests in the shared collection.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using LansaTec.Helpers;
using LansaTec.Resources;
using LansaTec.ViewModels;
using Xunit;

namespace LansaTec.Tests
{
    [Collection("app")]
    public class SignInTests
    {
        [Fact]
        public void AppStartsOnContinuePageAndHidesTheSystemBars()
        {
            using var app = new AppSession();

            // Started holds what was shown while the app launched, so the start page and the
            // immersive mode are read from it rather than from a new command.
            Assert.Contains("[screen] ContinuePage", app.Started);
            Assert.Contains("Immersive", app.Started);
            Assert.Contains("#button", app.Do("screen"));
        }

        [Fact]
        public void WaiterSignsInAndPicksAStation()
        {
            using var app = new AppSession();

            Assert.Contains("[screen] popup StationPopup", app.SignIn());
            // Ticking Bar and confirming with mButton must open the staff hub under the signed-in
            // staff name.
            var hub = app.Do("tap Bar", "tap mButton", "screen");

            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("Staff Anna Charalambous", hub);
        }

        [Fact]
        public void RememberMeRefillsTheFormNextTime()
        {
            using var app = new AppSession();
            app.Do("tap button", "type Company DEMO", "type Email anna", "type Password anna1234", "tap Remember me?", "tap Loginbutton");

            // Going back, tapping StackEmpty and then button reopens the login form, and all three
            // fields must come back filled because Remember me was ticked.
            var form = app.Do("back", "tap StackEmpty", "tap button", "screen");

            Assert.Contains("#Company \"DEMO\"", form);
            Assert.Contains("#Email \"anna\"", form);
            Assert.Contains("#Password \"anna1234\"", form);
        }

        [Fact]
        public void DemoButtonSignsInWithTheBuiltInAccount()
        {
            using var app = new AppSession();

            // demobtn needs no typed credentials, yet it must still reach the station popup and
            // then the hub as the demo waiter.
            Assert.Contains("[screen] popup StationPopup", app.Do("tap button", "tap demobtn"));
            Assert.Contains("Staff Demo Waiter", app.Do("tap Bar", "tap mButton", "screen"));
        }

        [Fact]
        public void AttributeStationLoadsItsMenuAndOpensTheHub()
        {
            using var app = new AppSession();

            // "Take away" is used as the attribute station here, so its menu load must finish
            // before the hub opens.
            Assert.Contains("page StaffMainPage", app.SignInAtStation("Take away") + app.Do("screen"));
        }

        [Fact]
        public void StationsPageSwitchesToAnotherStation()
        {
            using var app = new AppSession();
            app.SignInAtStation();

            // On the stations page, Bar is unticked and Restaurant ticked before confirming, and
            // the floor list afterwards must show Terrace.
            var page = app.Do("tap menu", "tap Stations", "tap Bar", "tap Restaurant", "tap mButton", "screen");
            Assert.Contains("✓  Successful change of POS", page);
            Assert.Contains("Terrace", app.Do("back", "tap Framescan", "screen"));
        }

        [Fact]
        public void TokenHeldOnAnotherPhoneMovesToThisOne()
        {
            using var app = new AppSession();
            app.SignIn();
            // After the first sign-in a second phone is started. The next sign-in must ask about
            // the active connection on another device, and answering Continue must reach the
            // station popup.
            app.StartAnotherPhone("Second phone");

            Assert.Contains("\"Active Connection on another device\"", app.SignIn());
            Assert.Contains("[screen] popup StationPopup", app.Do("answer Continue"));
        }

        [Fact]
        public void EmptyFieldIsRefused()
        {
            using var app = new AppSession();

            // An empty password must be refused with AppStrings.FillAllFields.
            Assert.Contains(AppStrings.FillAllFields, app.SignIn(password: ""));
        }

        [Fact]
        public void WrongPasswordShowsTheServersAnswer()
        {
            using var app = new AppSession();

            Assert.Contains("Your Credetials are wrong", app.SignIn(password: "wrong"));
        }

        [Fact]
        public void UserWithoutEmailIsRefused()
        {
            using var app = new AppSession();

            Assert.Contains("Email required", app.SignIn(user: "nikos", password: "nikos1234"));
        }

        [Fact]
        public void NonStaffUserIsRefusedAndLoginStaysUsable()
        {
            using var app = new AppSession();

            Assert.Contains("Only for staff", app.SignIn(user: "eleni", password: "eleni1234"));
            // After the staff-only alert is answered, a normal sign-in on the same session must
            // still reach the station popup.
            Assert.Contains("[screen] popup StationPopup", app.Do("answer ok") + app.SignIn());
        }

        [Fact]
        public void SecondStationTickIsRefused()
        {
            using var app = new AppSession();
            app.SignIn();

            // Bar is already ticked, so ticking Restaurant too must raise the single-selection
            // alert and leave Restaurant unticked.
            Assert.Contains("\"Single Selection\": You can only select one station", app.Do("tap Bar", "tap Restaurant"));
            Assert.Contains("\"[ ] Restaurant\"", app.Do("answer OK", "screen"));
        }

        [Fact]
        public void ReopenedLoginPopupOpensTheHubOnce()
        {
            using var app = new AppSession();
            // The login popup is opened and closed once before the real sign-in.
            app.Do("tap button", "tap StackEmpty");

            var shown = app.SignInAtStation();

            // Splitting on the hub marker and skipping the first piece leaves one piece for each
            // time the hub was shown. Exactly one is allowed; two showings would leave two pieces.
            Assert.Single(shown.Split("[screen] StaffMainPage").Skip(1));
        }

        [Fact]
        public void SignInWithoutRememberMeKeepsTheUserName()
        {
            using var app = new AppSession();
            app.SignIn();

            // Even without Remember me, the user name must be kept in the static
            // SaveDepData.username.
            Assert.Equal("anna", SaveDepData.username);
        }

        [Fact]
        public void DemoSignInSurvivesAnEmptySettingsReply()
        {
            using var app = new AppSession();
            // An empty reply for the settings endpoint during the demo sign-in must give the
            // connection-lost message and no crash.
            using var relay = new Relay(app, "settings", "");

            var shown = app.Do("tap button", "tap demobtn");
            Assert.Contains("Internet connection lost", shown);
            Assert.DoesNotContain("[crash]", shown);
        }

        [Theory]
        [InlineData("list_item_categories", "Bar")]
        [InlineData("list_attributes", "Take away")]
        [InlineData("list_items", "Take away")]
        public void FailedMenuDownloadLeavesTheLoginButtonUsable(string endpoint, string station)
        {
            using var app = new AppSession();
            // Each row fails one menu endpoint and names a station whose selection needs that
            // download. After the alert, the login button must still open the station popup.
            using var relay = new Relay(app, endpoint, Relay.Failure);

            Assert.Contains("[alert]", app.SignIn() + app.Do("tap " + station, "tap mButton"));
            Assert.Contains("[screen] popup StationPopup", app.Do("answer OK", "tap Loginbutton"));
        }

        [Fact]
        public void MergedSubItemsAddToTheItemCount()
        {
            // EnableIFiSSue is switched on through the session's settings. After sign-in and again
            // after a station change, allitemsCount must equal the size of allitems.
            using var app = new AppSession(new Dictionary<string, string> { ["EnableIFiSSue"] = "True" });
            app.SignInAtStation();
            Assert.Equal(CountItemsSqlite.allitems.Count, CountItemsSqlite.allitemsCount);

            app.Do("tap menu", "tap Stations", "tap Bar", "tap Restaurant", "tap mButton");
            Assert.Equal(CountItemsSqlite.allitems.Count, CountItemsSqlite.allitemsCount);
        }

        [Fact]
        public void FailedGroupModifiersOnAStationChangeKeepTheLoadedOnes()
        {
            using var app = new AppSession();
            app.SignInAtStation();
            // The reference is kept so that Assert.Same can check that the list object itself, not
            // just its contents, survives two station changes whose group download fails.
            var loaded = ModifiersClass.modifiersGroupsList;
            using var relay = new Relay(app, "list_modifiers_groups", Relay.Failure);

            Assert.Contains("Successful change of POS", app.Do("tap menu", "tap Stations", "tap Bar", "tap Take away", "tap mButton", "screen"));
            Assert.Same(loaded, ModifiersClass.modifiersGroupsList);
            Assert.Contains("Successful change of POS", app.Do("tap Take away", "tap Restaurant", "tap mButton", "screen"));
            Assert.Same(loaded, ModifiersClass.modifiersGroupsList);
        }

        [Fact]
        public void FailedItemDownloadForAnAttributeStationIsShownAsFailed()
        {
            using var app = new AppSession();
            app.SignInAtStation();
            using var relay = new Relay(app, "list_items", Relay.Failure);

            // After the item download fails, the stations page must report the attribute item load
            // with the ✗ mark.
            Assert.Contains("✗  GetItems Attributes:", app.Do("tap menu", "tap Stations", "tap Bar", "tap Take away", "tap mButton", "screen"));
        }
    }
}

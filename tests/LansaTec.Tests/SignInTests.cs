using LansaTec.Resources;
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

            Assert.Contains("[screen] ContinuePage", app.Started);
            Assert.Contains("Immersive", app.Started);
            Assert.Contains("#button", app.Do("screen"));
        }

        [Fact]
        public void WaiterSignsInAndPicksAStation()
        {
            using var app = new AppSession();

            Assert.Contains("[screen] popup StationPopup", app.SignIn());
            var hub = app.Do("tap Bar", "tap mButton", "screen");

            Assert.Contains("page StaffMainPage", hub);
            Assert.Contains("Staff Anna Charalambous", hub);
        }

        [Fact]
        public void RememberMeRefillsTheFormNextTime()
        {
            using var app = new AppSession();
            app.Do("tap button", "type Company DEMO", "type Email anna", "type Password anna1234", "tap Remember me?", "tap Loginbutton");

            var form = app.Do("back", "tap StackEmpty", "tap button", "screen");

            Assert.Contains("#Company \"DEMO\"", form);
            Assert.Contains("#Email \"anna\"", form);
            Assert.Contains("#Password \"anna1234\"", form);
        }

        [Fact]
        public void DemoButtonSignsInWithTheBuiltInAccount()
        {
            using var app = new AppSession();

            Assert.Contains("[screen] popup StationPopup", app.Do("tap button", "tap demobtn"));
            Assert.Contains("Staff Demo Waiter", app.Do("tap Bar", "tap mButton", "screen"));
        }

        [Fact]
        public void AttributeStationLoadsItsMenuAndOpensTheHub()
        {
            using var app = new AppSession();

            Assert.Contains("page StaffMainPage", app.SignInAtStation("Take away") + app.Do("screen"));
        }

        [Fact]
        public void StationsPageSwitchesToAnotherStation()
        {
            using var app = new AppSession();
            app.SignInAtStation();

            var page = app.Do("tap menu", "tap Stations", "tap Bar", "tap Restaurant", "tap mButton", "screen");
            Assert.Contains("✓  Successful change of POS", page);
            Assert.Contains("Terrace", app.Do("back", "tap Framescan", "screen"));
        }

        [Fact]
        public void TokenHeldOnAnotherPhoneMovesToThisOne()
        {
            using var app = new AppSession();
            app.SignIn();
            app.StartAnotherPhone("Second phone");

            Assert.Contains("\"Active Connection on another device\"", app.SignIn());
            Assert.Contains("[screen] popup StationPopup", app.Do("answer Continue"));
        }

        [Fact]
        public void EmptyFieldIsRefused()
        {
            using var app = new AppSession();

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
            Assert.Contains("[screen] popup StationPopup", app.Do("answer ok") + app.SignIn());
        }

        [Fact]
        public void SecondStationTickIsRefused()
        {
            using var app = new AppSession();
            app.SignIn();

            Assert.Contains("\"Single Selection\": You can only select one station", app.Do("tap Bar", "tap Restaurant"));
            Assert.Contains("\"[ ] Restaurant\"", app.Do("answer OK", "screen"));
        }

        [Fact]
        public void ReopenedLoginPopupOpensTheHubOnce()
        {
            using var app = new AppSession();
            app.Do("tap button", "tap StackEmpty");

            var shown = app.SignInAtStation();

            Assert.Single(shown.Split("[screen] StaffMainPage").Skip(1));
        }
    }
}

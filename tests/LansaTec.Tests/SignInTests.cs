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
    }
}

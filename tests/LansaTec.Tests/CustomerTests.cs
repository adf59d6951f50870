using LansaTec.Helpers;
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
        public CustomerTests()
        {
            Constants.AndForCustomers = true;
            // The app's table is static; earlier tests in this process leave theirs, a new app has none.
            LansaTec.ViewModels.CountItemsSqlite.Barcode = "";
        }

        public void Dispose()
        {
            Constants.AndForCustomers = false;
        }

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
            Assert.Contains("page MainPage", home);
            Assert.DoesNotContain("LoginPopupPage", home);
            Assert.Contains("Welcome Eleni Stavrou", home);

            var scanned = app.Do("tap Scan", "scan A5", "screen");
            Assert.Contains("#NumberofTable \"A5\"", scanned);
            Assert.DoesNotContain("#Orderbtn [tappable] [hidden]", scanned);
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

            Assert.Contains("[screen] MainPage", app.Do("back"));
            Assert.Contains("[screen] ContinuePage", app.Do("tap menu", "tap Log out"));
        }
    }
}

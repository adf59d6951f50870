using LansaTec.Helpers;
using Xunit;

namespace LansaTec.Tests
{
    /// <summary>
    /// The customer build's screens: reached when Constants.AndForCustomers is true (as that build sets it) and a
    /// user without a back-office role signs in.
    /// </summary>
    [Collection("app")]
    public class CustomerTests
    {
        [Fact]
        public void CustomerSignsInToTheCustomerHomeAndScansATable()
        {
            Constants.AndForCustomers = true;
            try
            {
                using var app = new AppSession();

                app.SignIn(user: "eleni", password: "eleni1234");
                var home = app.Do("screen");
                Assert.Contains("page MainPage", home);
                Assert.DoesNotContain("LoginPopupPage", home);
                Assert.Contains("Welcome Eleni Stavrou", home);
                Assert.Contains("#Orderbtn [tappable] [hidden]", home);

                var scanned = app.Do("tap Scan", "scan 12", "screen");
                Assert.Contains("#NumberofTable \"12\"", scanned);
                Assert.DoesNotContain("#Orderbtn [tappable] [hidden]", scanned);
            }
            finally
            {
                Constants.AndForCustomers = false;
            }
        }
    }
}

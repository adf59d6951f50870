using System.Net;
using System.Net.Sockets;
using System.Text;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Json.Creators;
using LansaTec.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using Xunit;

namespace LansaTec.Tests
{
    /// <summary>
    /// Rules of the app's own code that the jobs rest on: what it sends, how it reads replies,
    /// and which price it takes.
    /// </summary>
    [Collection("app")]
    public class RuleTests : IDisposable
    {
        public RuleTests()
        {
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), "lansatec-rules-" + Guid.NewGuid() + ".json");
        }

        // The phone started by a later test names its own settings file.
        public void Dispose() => CrossSettings.FilePath = null;

        [Fact]
        public void TokenRequestSendsThePasswordEncodedAndNoCredentials()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(new JsonCreateToken("GARLALIO", "100", "anna", "pässword", "Pixel", "PHONE")));

            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("pässword")), (string)json["user_password"]);
            Assert.Equal("100", (string)json["database_code_365"]);
            Assert.Equal("anna", (string)json["user_name_365"]);
            Assert.Null(json["api_credentials"]);
        }

        [Fact]
        public void ItemRequestCarriesTheTokenAndPagesInPlace()
        {
            LogInManager.Tokencompany = "T-1";
            var request = new JsonListItems("", "", "", "", "", "", "PIZZA,", "");
            request.SetOnlyCounted(true);
            var first = JObject.Parse(JsonConvert.SerializeObject(request));
            request.SetOnlyCounted(false);
            request.IncreasePageNumber();
            var second = JObject.Parse(JsonConvert.SerializeObject(request));

            Assert.Equal("T-1", (string)first["api_credentials"]["token"]);
            Assert.Equal("Y", (string)first["filter_define"]["only_counted"]);
            Assert.Equal("N", (string)second["filter_define"]["only_counted"]);
            Assert.Equal((int)first["filter_define"]["page_number"] + 1, (int)second["filter_define"]["page_number"]);
            Assert.Equal("PIZZA,", (string)second["filter_define"]["categories_selection"]);
        }

        [Fact]
        public void CustomerReplyIsReadIntoTheBindableCustomer()
        {
            var customer = JsonConvert.DeserializeObject<Customer>("{\"customer_code_365\":\"W001\",\"email\":\"anna@example.test\",\"first_name\":\"Anna\"}");

            Assert.Equal("W001", customer.CustomerCode365);
            Assert.Equal("anna@example.test", customer.Email);
        }

        [Fact]
        public void PriceFollowsTheStationLevelUnlessTheCustomerHasOne()
        {
            SettingsViewModel.defaultPriceCustomer = 0;
            SettingsViewModel.PriceAttr = "3";
            Assert.Equal(3, PriceInc.Price(1, 2, 3, 4, 5, 6, 7, 8, 9, 10));

            SettingsViewModel.defaultPriceCustomer = 75;
            Assert.Equal(5, PriceInc.Price(1, 2, 3, 4, 5, 6, 7, 8, 9, 10));
        }

        [Fact]
        public async Task AFailedReplyBecomesTheServersMessage()
        {
            using var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            _ = Task.Run(async () =>
            {
                using var client = await listener.AcceptTcpClientAsync();
                var stream = client.GetStream();
                await stream.ReadAsync(new byte[4096]);
                var reply = Encoding.ASCII.GetBytes("HTTP/1.1 500 Internal Server Error\r\nContent-Length: 4\r\nConnection: close\r\n\r\nboom");
                await stream.WriteAsync(reply);
            });
            Settings.Api = $"http://127.0.0.1:{port}/";

            var failed = await UserTools.GetSettings();

            Assert.Null(failed.Settings);
            Assert.Equal("HTTP Error", failed.ErrorTitle);
            Assert.Equal("boom", failed.ErrorContext);
        }
    }
}

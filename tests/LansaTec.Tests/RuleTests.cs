/*
 * Checks single rules of the app's code directly, without driving screens. It covers how request
 * objects serialize to JSON, how a reply deserializes, which price PriceInc picks, and how
 * UserTools turns failed or unusual server replies into error titles and messages. The constructor
 * gives every test its own CrossSettings file, and Dispose clears the path again. Network tests
 * either create a Relay, disposed at the end of the test through using, or point Settings.Api at a
 * loopback port where nothing listens. Sharing the "app" collection keeps xUnit from running these
 * tests in parallel with the other suites, which matters because they set static fields such as
 * LogInManager.Tokencompany and SettingsViewModel values.
 */
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using LansaTec.Classes.ApiClasses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Json.Classes;
using LansaTec.Json.Creators;
using LansaTec.Resources;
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
            // xUnit creates a new RuleTests object for each test, so the new Guid gives every test
            // a separate temp settings file.
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), "lansatec-rules-" + Guid.NewGuid() + ".json");
        }

        // The phone started by a later test names its own settings file.
        public void Dispose() => CrossSettings.FilePath = null;

        [Fact]
        public void TokenRequestSendsThePasswordEncodedAndNoCredentials()
        {
            // The non-ASCII "ä" takes two bytes in UTF-8, so the expected Base64 checks the real
            // encoding and not just ASCII handling.
            var json = JObject.Parse(JsonConvert.SerializeObject(new JsonCreateToken("GARLALIO", "100", "anna", "pässword", "Pixel", "PHONE")));

            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("pässword")), (string)json["user_password"]);
            Assert.Equal("100", (string)json["database_code_365"]);
            Assert.Equal("anna", (string)json["user_name_365"]);
            // A JObject indexer returns null only when the key is missing, since a property
            // serialized as null would come back as a null-typed JValue. So api_credentials must
            // be left out entirely.
            Assert.Null(json["api_credentials"]);
        }

        [Fact]
        public void NewShopUserCarriesThePhoneEvaluationFlagItIsGiven()
        {
            // The fifth argument, "N", must appear verbatim inside the nested b2b_user object
            // under boolean_field_01_value.
            var json = JObject.Parse(JsonConvert.SerializeObject(new JsonCreateB2BUser("W001", "anna", "pw", false, "N")));

            Assert.Equal("N", (string)json["b2b_user"]["boolean_field_01_value"]);
        }

        [Fact]
        public void PosSettingsPagingSetOnTheBaseIsSent()
        {
            // Values set in the object initializer must come out under the snake_case names
            // page_number and page_size, beside only_counted.
            var json = JObject.Parse(JsonConvert.SerializeObject(new PosSeetingsField() { PageNumber = 2, PageSize = 5, OnlyCounted = "N" }));

            Assert.Equal(2, (int)json["page_number"]);
            Assert.Equal(5, (int)json["page_size"]);
            Assert.Equal("N", (string)json["only_counted"]);
        }

        [Fact]
        public void RowThatIsNoAddressGetsNoTemplate()
        {
            var selector = new DataTemplateSelectorViewModel();

            // A plain string is not an address row, so the selector must return null for it; the
            // container argument is null here.
            Assert.Null(selector.SelectTemplate("Espresso", null));
        }

        [Fact]
        public void ProfileTellsItsPageWhenTheLoginFillsIt()
        {
            // Made without its constructor, which starts a login.
            var profile = (ProfileViewModel)RuntimeHelpers.GetUninitializedObject(typeof(ProfileViewModel));
            var changed = new List<string>();
            // IsAssignableFrom both checks that the view model raises change events and returns it
            // typed, so the handler can be attached and record each property name.
            Assert.IsAssignableFrom<INotifyPropertyChanged>(profile).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            // The setter must raise the event with the exact name "Fullname", even on an object
            // whose fields were never initialized.
            profile.Fullname = "Anna";
            Assert.Contains("Fullname", changed);
        }

        [Fact]
        public void ItemRequestCarriesTheTokenAndPagesInPlace()
        {
            // Tokencompany is static, so this value stays set for later tests in the collection;
            // the request must carry it under api_credentials.token.
            LogInManager.Tokencompany = "T-1";
            // Only the seventh argument, "PIZZA,", is non-empty, and it must come back as
            // categories_selection with its trailing comma kept.
            var request = new JsonListItems("", "", "", "", "", "", "PIZZA,", "");
            request.SetOnlyCounted(true);
            // The same request is serialized twice with changes in between, which shows it is
            // changed in place. true gives "Y" and false gives "N", and whatever the first
            // page_number n is, the second must be n + 1.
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
            // The snake_case keys of the reply must fill the PascalCase properties; first_name is
            // present but not asserted.
            var customer = JsonConvert.DeserializeObject<Customer>("{\"customer_code_365\":\"W001\",\"email\":\"anna@example.test\",\"first_name\":\"Anna\"}");

            Assert.Equal("W001", customer.CustomerCode365);
            Assert.Equal("anna@example.test", customer.Email);
        }

        [Fact]
        public void PriceFollowsTheStationLevelUnlessTheCustomerHasOne()
        {
            // With arguments 1 to 10, each result names the position of the argument picked. With
            // defaultPriceCustomer at 0, PriceAttr "3" picks the third. With 75 or 71 the fifth or
            // the first is picked, whatever PriceAttr says.
            SettingsViewModel.defaultPriceCustomer = 0;
            SettingsViewModel.PriceAttr = "3";
            Assert.Equal(3, PriceInc.Price(1, 2, 3, 4, 5, 6, 7, 8, 9, 10));

            SettingsViewModel.defaultPriceCustomer = 75;
            Assert.Equal(5, PriceInc.Price(1, 2, 3, 4, 5, 6, 7, 8, 9, 10));
            // These static fields keep their last values (71 and "3") for later tests in the
            // collection.
            SettingsViewModel.defaultPriceCustomer = 71;
            Assert.Equal(1, PriceInc.Price(1, 2, 3, 4, 5, 6, 7, 8, 9, 10));
        }

        [Fact]
        public async Task AFailedReplyBecomesTheServersMessage()
        {
            using var relay = new Relay(null, null, "boom", 500);

            // With body "boom" and 500, the result must have no Settings, be titled "HTTP Error"
            // and carry the body as its context.
            var failed = await UserTools.GetSettings();

            Assert.Null(failed.Settings);
            Assert.Equal("HTTP Error", failed.ErrorTitle);
            Assert.Equal("boom", failed.ErrorContext);
        }

        [Fact]
        public async Task AReplyThatIsNoJsonIsTitledAsAnError()
        {
            // Same body as above but without the 500 argument; the expected title here is
            // AppStrings.Ooops and not "HTTP Error".
            using var relay = new Relay(null, null, "boom");

            var failed = await UserTools.GetSettings();

            Assert.Equal(AppStrings.Ooops, failed.ErrorTitle);
        }

        [Fact]
        public async Task AServerThatIsNotThereMeansNoInternet()
        {
            // Port 0 makes the system pick a free port. Reading it and then stopping the listener
            // leaves an address that refuses connections, so GetSettings must report
            // AppStrings.NoInternet.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Settings.Api = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();

            Assert.Equal(AppStrings.NoInternet, (await UserTools.GetSettings()).ErrorTitle);
        }

        [Fact]
        public async Task AnEmailIsSentEncodedInTheQuery()
        {
            // The reply only needs a response_code so the call can finish; the test checks what
            // was sent.
            using var relay = new Relay(null, null, "{\"api_response\":{\"response_code\":\"1\"}}");

            await UserTools.CheckCustomerByEmail("anna+bar@example.test");

            // Assert.Single requires exactly one request. "+" and "@" must be percent-encoded as
            // %2B and %40, because a raw "+" in a query string is commonly read as a space.
            Assert.Contains("customerEmail=anna%2Bbar%40example.test", Assert.Single(relay.Received));
        }

        [Fact]
        public async Task AWrongFormatOnMovingTheTokenShowsTheServersMessage()
        {
            // Code "302" with a message: ResponseMsg must be AppStrings.WrongAPIFormat filled with
            // that message, and DontShownToUser must be false.
            using var relay = new Relay(null, null, "{\"api_response\":{\"response_code\":\"302\",\"response_msg\":\"No device id\"}}");

            var moved = await UserTools.RelocateTokenToThisDevice("", "Pixel", "GARLALIO", "100", "anna", "anna1234", "");

            Assert.Equal(string.Format(AppStrings.WrongAPIFormat, "No device id"), moved.ResponseMsg);
            Assert.False(moved.DontShownToUser);
        }

        [Fact]
        public async Task RefusedOrderListKeepsTheServersMessage()
        {
            using var relay = new Relay(null, null, "{\"api_response\":{\"response_code\":\"310\",\"response_msg\":\"No such table\"}}");

            var orders = await UserTools.GetLastOrders("", "pending", "101", "S1", "100");

            // ErrorContext is checked only at its two ends. It must start with WrongAPIFormat
            // formatted with an empty string and end with the server's message, so other text may
            // sit between them.
            Assert.Null(orders._lastOrders);
            Assert.StartsWith(string.Format(AppStrings.WrongAPIFormat, ""), orders.ErrorContext);
            Assert.EndsWith("No such table", orders.ErrorContext);
        }
    }
}

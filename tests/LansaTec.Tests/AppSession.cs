using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using StandinPhone;
using Xunit;

namespace LansaTec.Tests
{
    /// <summary>
    /// Tests that start the app run one at a time: the phone and the app keep static state.
    /// </summary>
    [CollectionDefinition("app", DisableParallelization = true)]
    public class AppCollection
    {
    }

    /// <summary>
    /// The replacement server on a free loopback port, and the app started on the stand-in phone
    /// with its Api setting pointing at that server, as the README runs them.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        static readonly string Repo = FindRepo();
        readonly Process server;
        string firstModel;

        public AppSession(IDictionary<string, string> settings = null)
        {
            var port = FreePort();
            var bin = Path.Combine(Repo, "stubs", "WaiterApi", "bin", "Debug", "net10.0");
            server = Process.Start(new ProcessStartInfo("dotnet", $"WaiterApi.dll --urls http://127.0.0.1:{port}")
            {
                WorkingDirectory = bin,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            server.OutputDataReceived += (s, e) => { };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            WaitForPort(port);
            Api = $"http://127.0.0.1:{port}/";

            var values = new Dictionary<string, string>(settings ?? new Dictionary<string, string>()) { ["Api"] = Api };
            Phone = new Phone(Path.Combine(Path.GetTempPath(), "lansatec-test-" + Guid.NewGuid()));
            Started = Phone.Start(values);
        }

        public string Api { get; }

        public Phone Phone { get; private set; }

        /// <summary>What the phone showed while the app started.</summary>
        public string Started { get; }

        /// <summary>Runs the phone commands one after another; returns what the phone showed.</summary>
        public string Do(params string[] commands) => string.Concat(commands.Select(Phone.Execute));

        /// <summary>Continue, then the sign-in form of the login popup, filled and sent.</summary>
        public string SignIn(string company = "DEMO", string user = "anna", string password = "anna1234") =>
            Do("tap button", "type Company " + company, "type Email " + user, "type Password " + password, "tap Loginbutton");

        /// <summary>Signs in and confirms the station; the staff hub is then the screen.</summary>
        public string SignInAtStation(string station = "Bar") => SignIn() + Do("tap " + station, "tap mButton");

        /// <summary>
        /// Turns this phone off and starts another phone (its own disk, the given device model)
        /// against the same server; returns what it showed while the app started.
        /// </summary>
        public string StartAnotherPhone(string model)
        {
            Phone.Stop();
            Assert.Empty(Phone.Errors);
            Directory.Delete(Phone.Root, true);
            firstModel ??= Xamarin.Essentials.DeviceInfo.Model;
            Xamarin.Essentials.DeviceInfo.Model = model;
            Phone = new Phone(Path.Combine(Path.GetTempPath(), "lansatec-test-" + Guid.NewGuid()));
            return Phone.Start(new Dictionary<string, string> { ["Api"] = Api });
        }

        /// <summary>From the staff hub: picks table N of the Bar counter, with the details popup's Select when it opens.</summary>
        public void OpenTable(int table)
        {
            Do("tap Framescan", $"tap ListTwoinColumn#{table - 1}/No' {table}");
            if (Do("screen").Contains("popup TableInfoPopUp"))
                Do("tap Select");
        }

        /// <summary>The table's open batch as the server holds it, or its refusal when there is none.</summary>
        public string OpenBatchOf(int tableId)
        {
            using var http = new HttpClient();
            return http.GetStringAsync($"{Api}stock_batch_invoice?token={LogInManager.Tokencompany}&table_id={tableId}").Result;
        }

        /// <summary>
        /// Another waiter's order on a Bar table, sent to stock_batch_invoice as the cart sends it at
        /// checkout, with the signed-in waiter's token; returns the batch number.
        /// </summary>
        public string OpenBatch(int tableId, string number, string item = "ESP", int quantity = 2, decimal price = 2.50m,
            string customer = "CASH01", int people = 1)
        {
            var json = "{\"batch_invoice\":{\"invoice_header\":{\"comments\":\"\",\"shopping_cart_code\":\"" + number + "W001\",\"store_code_365\":\"100\","
                + "\"station_code_365\":\"S1\",\"invoice_type\":\"I\",\"agent_code_365\":\"AG01\",\"customer_code_365\":\"" + customer + "\",\"user_code_365\":\"W001\"},"
                + "\"table\":{\"table_number\":\"" + number + "\",\"table_id\":" + tableId + ",\"table_no_person\":" + people + ",\"compartment_name\":\"Bar counter\"},"
                + "\"list_invoice_details\":[{\"line_number\":\"1\",\"item_code_365\":\"" + item + "\",\"line_quantity\":\"" + quantity + "\",\"line_price_incl_vat\":" + Number(price) + ","
                + "\"line_vat_code_365\":\"1\",\"line_total_vat_percentage\":19.00,\"line_total_grand\":" + Number(price * quantity) + ",\"is_modifier\":false,\"is_subitem\":false,"
                + "\"root_line_number\":0,\"list_modifiers\":[]}],\"list_invoice_payments\":[]},"
                + "\"api_credentials\":{\"token\":\"" + LogInManager.Tokencompany + "\"}}";
            using var http = new HttpClient();
            var reply = http.PostAsync(Api + "stock_batch_invoice", new StringContent(json, Encoding.UTF8, "application/json")).Result;
            var text = reply.Content.ReadAsStringAsync().Result;
            Assert.Contains("\"response_code\":\"1\"", text);
            return text.Split("\"response_id\":\"")[1].Substring(0, 8);
        }

        static string Number(decimal value) => value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Another waiter takes the batch's whole bill in cash at the POS.</summary>
        public void PayAtThePos(string number, decimal amount)
        {
            var json = "{\"batch_invoice\":{\"batch_invoice_code_365\":\"" + number + "\",\"list_invoice_payments\":[{\"payment_amount\":" + Number(amount)
                + ",\"payment_type_code_365\":\"CASH\",\"payment_number\":\"POS1\"}]},\"api_credentials\":{\"token\":\"" + LogInManager.Tokencompany + "\"}}";
            using var http = new HttpClient();
            var reply = http.PostAsync(Api + "sale_from_stock_batch_invoice", new StringContent(json, Encoding.UTF8, "application/json")).Result;
            Assert.Contains("\"response_code\":\"1\"", reply.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            if (firstModel != null)
                Xamarin.Essentials.DeviceInfo.Model = firstModel;
            Phone.Stop();
            Assert.Empty(Phone.Errors);
            server.Kill(true);
            server.WaitForExit();
            Directory.Delete(Phone.Root, true);
        }

        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        static void WaitForPort(int port)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    using var client = new TcpClient();
                    client.Connect(IPAddress.Loopback, port);
                    return;
                }
                catch (SocketException) when (watch.Elapsed < TimeSpan.FromSeconds(30))
                {
                    Thread.Sleep(100);
                }
            }
        }

        static string FindRepo()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "LansaTec.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// Stands between the app and the replacement server as the app's Api address: answers the
    /// calls to one endpoint itself (every call when it names none or has no server behind it),
    /// with the status and body given, as a server or network in trouble would, and passes the
    /// others on. Disposing points the app back at the server.
    /// </summary>
    sealed class Relay : IDisposable
    {
        public const string Failure = "{\"api_response\":{\"response_code\":\"500\",\"response_msg\":\"Server busy\",\"response_id\":\"\"}}";

        /// <summary>The back office's refusal of a call whose token it no longer knows.</summary>
        public const string Disconnected = "{\"api_response\":{\"response_code\":\"317\",\"response_msg\":\"Token is disconnected\"}}";

        readonly HttpListener listener = new HttpListener();
        readonly HttpClient client = new HttpClient();
        readonly AppSession app;

        public Relay(AppSession app, string endpoint, string answer, int status = 200)
        {
            this.app = app;
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var address = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
            free.Stop();
            listener.Prefixes.Add(address);
            listener.Start();
            _ = Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        var context = await listener.GetContextAsync();
                        Received.Enqueue(context.Request.RawUrl);
                        var reply = Encoding.UTF8.GetBytes(answer);
                        if (app != null && endpoint != null && context.Request.Url.AbsolutePath.Trim('/') != endpoint)
                        {
                            var request = new HttpRequestMessage(new HttpMethod(context.Request.HttpMethod), app.Api + context.Request.Url.PathAndQuery.TrimStart('/'));
                            if (context.Request.HasEntityBody)
                                request.Content = new StreamContent(context.Request.InputStream) { Headers = { { "Content-Type", context.Request.ContentType } } };
                            reply = await (await client.SendAsync(request)).Content.ReadAsByteArrayAsync();
                        }
                        else
                        {
                            context.Response.StatusCode = status;
                        }
                        context.Response.ContentType = "application/json; charset=utf-8";
                        await context.Response.OutputStream.WriteAsync(reply);
                        context.Response.Close();
                    }
                }
                catch (Exception) when (!listener.IsListening)
                {
                }
            });
            Settings.Api = address;
        }

        /// <summary>The path and query of each call, as sent.</summary>
        public ConcurrentQueue<string> Received { get; } = new ConcurrentQueue<string>();

        public void Dispose()
        {
            Settings.Api = app?.Api;
            listener.Close();
        }
    }
}

using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using LansaTec.Classes.Static;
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

        /// <summary>Another waiter takes the batch's whole bill in cash at the POS.</summary>
        public void PayAtThePos(string number, decimal amount)
        {
            var json = "{\"batch_invoice\":{\"batch_invoice_code_365\":\"" + number + "\",\"list_invoice_payments\":[{\"payment_amount\":" + amount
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
}

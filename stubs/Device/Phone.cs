// The stand-in phone's driver: installs the app (the assembly with an [Activity(MainLauncher =
// true)]), writes its settings store, starts the launcher activity on the stand-in Android's
// main thread and then takes the user's commands. Everything the phone shows (toasts, intents,
// screens, crashes) comes back as the output of Start and Execute, and to Live as it happens.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Standin;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace StandinPhone
{
    public partial class Phone
    {
        readonly StringBuilder output = new StringBuilder();
        readonly List<string> errors = new List<string>();
        readonly List<IDisposable> hooks = new List<IDisposable>();
        DelegateLogListener formsLog;
        TextWriter console;
        int httpInFlight;
        long lastHttp;

        /// <param name="root">The phone's disk: its data and external-storage folders live below it.</param>
        public Phone(string root) => Root = Path.GetFullPath(root);

        public string Root { get; }
        /// <summary>Where each line goes as it happens (e.g. Console.Out), besides the command's output.</summary>
        public TextWriter Live { get; set; }
        /// <summary>Exceptions the app did not handle (crashes on a real phone), as printed.</summary>
        public IReadOnlyList<string> Errors { get { lock (errors) return errors.ToList(); } }
        public bool IsOff { get; private set; }
        /// <summary>The settings store of the Plugin.Settings stand-in: a JSON object of strings.</summary>
        public string SettingsFile => DeviceHost.DataDir + "/settings.json";

        /// <summary>Installs and starts the app; returns what the phone showed until the app was idle.</summary>
        public string Start(IDictionary<string, string> settings = null, Assembly app = null)
        {
            app = app ?? FindApp();
            DeviceHost.Output += Print;
            // What the app and the other stand-ins write to the console is the phone's output too.
            console = Console.Out;
            Console.SetOut(new LineWriter(Print));
            DeviceHost.Install(Root, Path.Combine(Path.GetDirectoryName(app.Location), "apk"), app);
            WriteSettings(settings ?? new Dictionary<string, string>());
            TaskScheduler.UnobservedTaskException += OnUnobserved;
            hooks.Add(DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(l =>
            {
                if (l.Name == "HttpHandlerDiagnosticListener") hooks.Add(l.Subscribe(new Observer<KeyValuePair<string, object>>(OnHttp), _ => true));
            })));
            Xamarin.Forms.Internals.Log.Listeners.Add(formsLog = new DelegateLogListener((c, m) => Print($"[forms {c}] {m}")));
            SubscribeDialogs();
            DeviceHost.Launch(Crash, Sync);
            WaitIdle();
            return TakeOutput();
        }

        /// <summary>The first assembly beside the phone that holds a launcher activity.</summary>
        static Assembly FindApp()
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                try
                {
                    var a = Assembly.LoadFrom(file);
                    if (a.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android") && a.GetTypes().Any(t =>
                        t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)) return a;
                }
                catch (Exception) { }
            }
            throw new InvalidOperationException("no app with an [Activity(MainLauncher = true)] beside the phone");
        }

        void WriteSettings(IDictionary<string, string> settings)
        {
            var values = File.Exists(SettingsFile) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SettingsFile)) : new Dictionary<string, string>();
            foreach (var s in settings) values[s.Key] = s.Value;
            Directory.CreateDirectory(DeviceHost.DataDir);
            File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(values, Formatting.Indented));
            Environment.SetEnvironmentVariable("PLUGIN_SETTINGS_FILE", SettingsFile);
        }

        /// <summary>Runs one command line (see Help) and returns what the phone showed meanwhile.</summary>
        public string Execute(string line)
        {
            line = line.Trim();
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            if (IsOff) return "?? the phone is off";
            switch (verb)
            {
                case "wait":
                    Thread.Sleep(int.TryParse(rest, out var ms) ? ms : 0);
                    break;
                case "quit":
                    Stop();
                    return TakeOutput();
                case "help":
                    Print(Help);
                    return TakeOutput();
                default:
                    DeviceHost.Looper.Send(_ => Run(verb, rest), null);
                    break;
            }
            WaitIdle();
            return TakeOutput();
        }

        public const string Help = "commands: screen | type NAME TEXT | tap NAME | tap LIST#N | tap LIST#N/NAME | answer TEXT | back | scan TEXT | open URI | wait MS | quit";

        // On the main thread. A mistake in the command is printed with "??"; what the app throws is a crash.
        void Run(string verb, string rest)
        {
            try
            {
                switch (verb)
                {
                    case "screen": Print(Screen()); break;
                    case "tap": Tap(rest); break;
                    case "type":
                        var space = rest.IndexOf(' ');
                        TypeText(space < 0 ? rest : rest.Substring(0, space), space < 0 ? "" : rest.Substring(space + 1));
                        break;
                    case "answer": Answer(rest); break;
                    case "back": Back(); break;
                    case "scan": Scan(rest); break;
                    case "open":
                        if (!DeviceHost.Deliver(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(rest))))
                            Print("?? no activity of the app handles " + rest);
                        break;
                    default: throw new CommandException($"unknown command '{verb}'; {Help}");
                }
            }
            catch (CommandException e) { Print("?? " + e.Message); }
            catch (Exception e) { Crash(e); }
        }

        /// <summary>Turns the phone off and clears what would die with the app's process (popups, subscriptions, the app).</summary>
        public void Stop()
        {
            if (IsOff) return;
            if (DeviceHost.Looper != null)
            {
                DeviceHost.Looper.Send(_ => { try { ClosePopups(); } catch (Exception e) { Crash(e); } }, null);
                WaitIdle(2000);
                DeviceHost.Looper.Quit();
            }
            IsOff = true;
            DeviceHost.Output -= Print;
            // As when the app's process ends: no subscriptions and no app are left for a phone started later in this process.
            var subscriptions = typeof(MessagingCenter).GetField("_subscriptions", BindingFlags.Instance | BindingFlags.NonPublic);
            ((System.Collections.IDictionary)subscriptions.GetValue(MessagingCenter.Instance)).Clear();
            Xamarin.Forms.Application.Current = null;
            TaskScheduler.UnobservedTaskException -= OnUnobserved;
            Xamarin.Forms.Internals.Log.Listeners.Remove(formsLog);
            Console.SetOut(console);
            foreach (var hook in hooks.ToList()) hook.Dispose();
            Print("[phone] off");
        }

        void Crash(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            var text = "[crash] " + e;
            lock (errors) errors.Add(text);
            Print(text);
        }

        void OnUnobserved(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
            Crash(new Exception("a task's exception was never observed", e.Exception.InnerException ?? e.Exception));
        }

        void OnHttp(KeyValuePair<string, object> e)
        {
            Volatile.Write(ref lastHttp, Environment.TickCount64);
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref httpInFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref httpInFlight);
        }

        /// <summary>
        /// Waits until the app is idle: nothing queued on the main thread for a while and no HTTP
        /// request under way (nor just answered). An async handler that still awaits something else (a delay, a dialog
        /// left open) gets one second of quiet; everything is given up after maxMs.
        /// </summary>
        public void WaitIdle(int maxMs = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < maxMs && !IsOff)
            {
                Thread.Sleep(10);
                var settled = DeviceHost.Looper.AsyncVoidPending <= OpenDialogs ? 100 : 1000;
                if (Volatile.Read(ref httpInFlight) == 0 && Environment.TickCount64 - Volatile.Read(ref lastHttp) >= settled
                    && DeviceHost.Looper.IsQuiet(settled)) break;
            }
            // Exceptions of forgotten tasks surface only when the tasks are collected.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        void Print(string line)
        {
            lock (output) output.AppendLine(line);
            Live?.WriteLine(line);
        }

        string TakeOutput()
        {
            lock (output) { var s = output.ToString(); output.Clear(); return s; }
        }

        /// <summary>Hands each whole line written to it on.</summary>
        class LineWriter : TextWriter
        {
            readonly Action<string> line;
            readonly StringBuilder pending = new StringBuilder();
            public LineWriter(Action<string> line) => this.line = line;
            public override Encoding Encoding => Encoding.UTF8;
            public override void Write(char value)
            {
                lock (pending)
                {
                    if (value == '\n') { line(pending.ToString().TrimEnd('\r')); pending.Clear(); }
                    else pending.Append(value);
                }
            }
        }

        class CommandException : Exception { public CommandException(string message) : base(message) { } }

        class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;
            public Observer(Action<T> next) => this.next = next;
            public void OnNext(T value) => next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        class DelegateLogListener : Xamarin.Forms.Internals.LogListener
        {
            readonly Action<string, string> log;
            public DelegateLogListener(Action<string, string> log) => this.log = log;
            public override void Warning(string category, string message) => log(category, message);
        }
    }
}

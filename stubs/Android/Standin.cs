// The system side of the stand-in phone (not an Android API): its disk layout, the main thread
// (a looper that is also the SynchronizationContext), the installed app's manifest, the activity
// manager that starts activities and hands intents to them, and the log that prints what the
// phone shows (toasts, intents, window flags).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Android.Standin
{
    public static class DeviceHost
    {
        public static string Root { get; private set; }
        public static string PackageName => Manifest?.Package;
        public static string DataDir => $"{Root}/data/user/0/{PackageName}";
        public static string FilesDir => DataDir + "/files";
        public static string CacheDir => DataDir + "/cache";
        public static string ExternalStorage => Root + "/storage/emulated/0";
        public static Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public static AppManifest Manifest { get; private set; }
        public static MainLooper Looper { get; private set; }
        public static Activity Current { get; private set; }
        public static List<Type> Activities { get; } = new List<Type>();

        public static List<string> Toasts { get; } = new List<string>();
        public static List<Intent> Intents { get; } = new List<Intent>();
        public static HashSet<string> Granted { get; } = new HashSet<string>();
        /// <summary>content:// URIs handed out by the FileProvider, and the files behind them.</summary>
        public static Dictionary<string, string> ContentFiles { get; } = new Dictionary<string, string>();

        public static event Action<string> Output;
        public static void Print(string line) { if (Output != null) Output(line); else Console.WriteLine(line); }

        /// <summary>Installs the app (its manifest and resources in apkDir, its activities in app) on a phone whose disk is root.</summary>
        public static void Install(string root, string apkDir, Assembly app)
        {
            Root = Path.GetFullPath(root);
            Manifest = new AppManifest(apkDir);
            Activities.Clear(); Toasts.Clear(); Intents.Clear(); Granted.Clear(); ContentFiles.Clear();
            foreach (var dir in new[] { FilesDir, CacheDir }.Concat(new[] { "Pictures", "Download", "DCIM", "Documents", "Music" }.Select(d => ExternalStorage + "/" + d)))
                Directory.CreateDirectory(dir);
            // Android apps see their files folder as Personal (.NET on Linux asks XDG_DOCUMENTS_DIR) and as HOME.
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", FilesDir);
            System.Environment.SetEnvironmentVariable("HOME", FilesDir);
            Activities.AddRange(app.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>() != null));
            foreach (var a in Activities.Where(a => !Manifest.Activities.Contains(a.GetCustomAttribute<ActivityAttribute>().Name ?? a.FullName)))
                Print($"[system] warning: activity {a.FullName} is not declared in AndroidManifest.xml");
        }

        /// <summary>Starts the main thread and, on it, the app's launcher activity.</summary>
        public static void Launch(Action<Exception> unhandled, Action afterEach)
        {
            var type = Activities.FirstOrDefault(a => a.GetCustomAttribute<ActivityAttribute>().MainLauncher)
                ?? throw new InvalidOperationException("the app has no [Activity(MainLauncher = true)]");
            Looper = new MainLooper(unhandled) { AfterEach = afterEach };
            Looper.Post(() => StartNew(type, new Intent(Intent.ActionMain)));
        }

        static void StartNew(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Current = activity;
            Print($"[activity] {type.Name} starts ({intent})");
            activity.PerformCreate(null);
        }

        internal static void Finished(Activity activity) { if (Current == activity) Current = null; }

        public static void StartActivity(Context from, Intent intent)
        {
            if (!(from is Activity) && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new Android.Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag. Is this really what you want?");
            Intents.Add(intent);
            if (Deliver(intent)) return;
            if (intent.Action == Intent.ActionChooser && intent.Extras[Intent.ExtraIntent] is Intent target)
                Print($"[chooser \"{intent.Extras[Intent.ExtraTitle]}\"] {target}{FileOf(target)}");
            else Print($"[start another app] {intent}");
        }

        static string FileOf(Intent i) =>
            i.Data != null && ContentFiles.TryGetValue(i.DataString, out var f) && File.Exists(f) ? $" = {f} ({new FileInfo(f).Length} bytes)" : "";

        /// <summary>An intent that one of the app's own activities takes (its [IntentFilter]): a single-task activity that runs gets OnNewIntent.</summary>
        public static bool Deliver(Intent intent)
        {
            var type = Activities.FirstOrDefault(a => a.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Matches(intent)));
            if (type == null) return false;
            var mode = type.GetCustomAttribute<ActivityAttribute>().LaunchMode;
            if (Current != null && Current.GetType() == type && mode != LaunchMode.Multiple)
            {
                Print($"[activity] {type.Name}.OnNewIntent({intent})");
                Looper.Post(() => Current.PerformNewIntent(intent));
            }
            else Looper.Post(() => StartNew(type, intent));
            return true;
        }
    }

    /// <summary>The app's AndroidManifest.xml and the res/xml files it names.</summary>
    public class AppManifest
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        readonly XDocument doc;
        readonly string apkDir;

        public AppManifest(string apkDir)
        {
            this.apkDir = apkDir;
            doc = XDocument.Load(Path.Combine(apkDir, "AndroidManifest.xml"));
            Package = (string)doc.Root.Attribute("package");
        }

        public string Package { get; }
        public IEnumerable<string> Permissions => doc.Root.Elements("uses-permission").Select(e => (string)e.Attribute(A + "name"));
        public IEnumerable<string> Activities => doc.Descendants("activity").Select(e => (string)e.Attribute(A + "name"));

        /// <summary>The roots of the FileProvider with this authority, or null when the manifest declares none.</summary>
        public List<(string Name, string Path)> ProviderRoots(string authority)
        {
            var provider = doc.Descendants("provider").FirstOrDefault(p =>
                ((string)p.Attribute(A + "authorities"))?.Replace("${applicationId}", Package).Split(';').Contains(authority) == true);
            var res = (string)provider?.Elements("meta-data").FirstOrDefault(m => (string)m.Attribute(A + "name") == "android.support.FILE_PROVIDER_PATHS")?.Attribute(A + "resource");
            if (res == null || !res.StartsWith("@xml/")) return null;
            var ext = DeviceHost.ExternalStorage;
            return XDocument.Load(Path.Combine(apkDir, "res", "xml", res.Substring(5) + ".xml")).Root.Elements().Select(e =>
            {
                var baseDir = e.Name.LocalName switch
                {
                    "files-path" => DeviceHost.FilesDir,
                    "cache-path" => DeviceHost.CacheDir,
                    "external-path" => ext,
                    "external-files-path" => $"{ext}/Android/data/{Package}/files",
                    "external-cache-path" => $"{ext}/Android/data/{Package}/cache",
                    _ => throw new Java.Lang.IllegalArgumentException("unknown provider path " + e.Name.LocalName),
                };
                return ((string)e.Attribute("name"), Path.GetFullPath(Path.Combine(baseDir, (string)e.Attribute("path") ?? ".")));
            }).ToList();
        }
    }

    /// <summary>
    /// The phone's main (UI) thread: runs posted work one item at a time and is its own
    /// SynchronizationContext, so awaits in handlers come back to it and exceptions thrown by
    /// async void handlers arrive here. After each item the renderer pass (AfterEach) runs.
    /// </summary>
    public sealed class MainLooper : SynchronizationContext
    {
        readonly BlockingCollection<(Action Action, bool Counts)> queue = new BlockingCollection<(Action, bool)>();
        readonly Action<Exception> unhandled;
        int pending;
        long lastTick = System.Environment.TickCount64;

        public MainLooper(Action<Exception> unhandled)
        {
            this.unhandled = unhandled;
            Thread = new Thread(Run) { IsBackground = true, Name = "main" };
            Thread.Start();
        }

        public Thread Thread { get; }
        public bool IsCurrent => System.Threading.Thread.CurrentThread == Thread;
        /// <summary>async void handlers that have started and not yet finished.</summary>
        public int AsyncVoidPending;
        public Action AfterEach { get; set; }

        public void Post(Action action) { Interlocked.Increment(ref pending); if (!Add((action, true))) Interlocked.Decrement(ref pending); }
        /// <summary>Timer and animation ticks: they run like the rest, but don't keep the phone from being idle.</summary>
        public void PostTick(Action action) => Add((action, false));

        // Once the phone is off, nothing runs any more (as in a process that ended).
        bool Add((Action, bool) item)
        {
            try { queue.Add(item); return true; }
            catch (InvalidOperationException) { return false; }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        /// <summary>Runs on the main thread and waits; exceptions come back to the caller.</summary>
        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent) { d(state); return; }
            if (queue.IsAddingCompleted) return;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { d(state); } catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); } finally { done.Set(); } });
                done.Wait();
            }
            error?.Throw();
        }

        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref AsyncVoidPending);
        public override void OperationCompleted() => Interlocked.Decrement(ref AsyncVoidPending);

        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var item in queue.GetConsumingEnumerable())
            {
                try { item.Action(); AfterEach?.Invoke(); }
                catch (Exception e) { unhandled(e); }
                finally
                {
                    if (item.Counts) { Volatile.Write(ref lastTick, System.Environment.TickCount64); Interlocked.Decrement(ref pending); }
                }
            }
        }

        public void Quit() => queue.CompleteAdding();

        /// <summary>Nothing queued and nothing ran for quietMs.</summary>
        public bool IsQuiet(int quietMs) => Volatile.Read(ref pending) == 0 && System.Environment.TickCount64 - Volatile.Read(ref lastTick) >= quietMs;
    }
}

// Stand-in for the Mono.Android members the head and its MainActivity call: Context,
// Activity and Application, Intent, Uri, Environment, permissions, MimeTypeMap, the window's
// system UI flags and the display metrics. Their work is done by the stand-in phone
// (Android.Standin.DeviceHost): starting activities, printing intents, the data folders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Standin;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>The app's resource ids are constants here, so there is nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Util
{
    public class AndroidRuntimeException : Java.Lang.RuntimeException { public AndroidRuntimeException(string message) : base(message) { } }

    public class DisplayMetrics
    {
        /// <summary>
        /// These sizes are fixed values for one phone, unlike Android, where
        /// Resources.DisplayMetrics reports the device's own screen; with them MainActivity gets
        /// 1080 / 2.75 = 392 and 2340 / 2.75 = 850 as the app's screen size.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 2340;
        public float Density { get; set; } = 2.75f;
    }
}

namespace Android.Content.Res
{
    public class Resources { public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics(); }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1, ClearTop = 0x4000000, NewTask = 0x10000000,
    }

    public class ActivityNotFoundException : Android.Util.AndroidRuntimeException { public ActivityNotFoundException(string message) : base(message) { } }

    public abstract class Context : Java.Lang.Object
    {
        public string PackageName => DeviceHost.PackageName;
        public Android.Content.Res.Resources Resources => DeviceHost.Resources;
        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(this, intent);
        /// <summary>
        /// Only prints the intent, unlike Android, which delivers the broadcast to the receivers
        /// that match it.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) => DeviceHost.Print("[broadcast] " + intent);
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Intent() { }
        public Intent(string action) => Action = action;
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        public string DataString => Data?.ToString();
        public string Type { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        // As on Android, setting the data alone clears the type.
        public Intent SetData(Android.Net.Uri data) { Data = data; Type = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras[ExtraIntent] = target;
            chooser.Extras[ExtraTitle] = title;
            return chooser;
        }

        public override string ToString()
        {
            var s = new StringBuilder("Intent {");
            if (Action != null) s.Append(" act=").Append(Action);
            if (Data != null) s.Append(" dat=").Append(Data);
            if (Type != null) s.Append(" typ=").Append(Type);
            if (Flags != 0) s.Append(" flg=0x").Append(((int)Flags).ToString("x")).Append(" (").Append(Flags).Append(')');
            foreach (var e in Extras) s.Append(' ').Append(e.Key.Replace("android.intent.extra.", "")).Append('=').Append(e.Value);
            return s.Append(" }").ToString();
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);
        /// <summary>file:// plus the path, each character outside Android's safe set percent-encoded.</summary>
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + Encode(file.AbsolutePath, "/"));

        public string Scheme => text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null;
        public string Host => Authority?.Split(':')[0];
        public string Authority { get { var m = Regex.Match(text, "^[^:/?#]+://([^/?#]*)"); return m.Success ? m.Groups[1].Value : null; } }

        /// <summary>Android's Uri.encode: letters, digits and _-!.~'()* stay, and so do the allowed characters.</summary>
        public static string Encode(string s, string allow = "")
        {
            var b = new StringBuilder();
            foreach (var c in s)
                if (c < 128 && (char.IsLetterOrDigit(c) || "_-!.~'()*".IndexOf(c) >= 0 || allow.IndexOf(c) >= 0)) b.Append(c);
                else foreach (var x in Encoding.UTF8.GetBytes(c.ToString())) b.Append('%').Append(x.ToString("X2"));
            return b.ToString();
        }

        public override string ToString() => text;
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";

        /// <summary>
        /// A settable value that starts true, unlike Android, where the device decides whether
        /// external storage is emulated.
        /// </summary>
        public static bool IsExternalStorageEmulated { get; set; } = true;
        [Obsolete("deprecated in API 29")]
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(DeviceHost.ExternalStorage);
        [Obsolete("deprecated in API 29")]
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(DeviceHost.ExternalStorage + "/" + type);
    }
}

namespace Android.Views
{
    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0, LowProfile = 1, HideNavigation = 2, Fullscreen = 4, LayoutStable = 256,
        LayoutHideNavigation = 512, LayoutFullscreen = 1024, Immersive = 2048, ImmersiveSticky = 4096,
    }
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    public class View : Java.Lang.Object
    {
        StatusBarVisibility visibility;
        public View(Context context) => Context = context;
        public Context Context { get; }

        /// <summary>The system bars this window hides; the phone prints each change request.</summary>
        public StatusBarVisibility SystemUiVisibility
        {
            get => visibility;
            // Only stores and prints the flags, unlike Android, which also hides or shows the
            // system bars.
            set { visibility = value; DeviceHost.Print($"[window] system UI flags 0x{(int)value:x}: {(SystemUiFlags)(int)value}"); }
        }
    }

    public class ViewGroup : View { public ViewGroup(Context context) : base(context) { } }

    public class Window : Java.Lang.Object
    {
        public Window(Context context) => DecorView = new View(context);
        public View DecorView { get; }
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap : Java.Lang.Object
    {
        /// <summary>
        /// Only these eight extensions are known; Android's map knows many more, and both give null
        /// for an unknown one.
        /// </summary>
        static readonly Dictionary<string, string> types = new Dictionary<string, string>
        {
            ["pdf"] = "application/pdf", ["jpg"] = "image/jpeg", ["jpeg"] = "image/jpeg", ["png"] = "image/png",
            ["gif"] = "image/gif", ["txt"] = "text/plain", ["html"] = "text/html", ["json"] = "application/json",
        };
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>Android's rule: the last path segment, without query or fragment, must be made of safe characters.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            url = url.Split('#')[0].Split('?')[0];
            var name = url.Substring(url.LastIndexOf('/') + 1);
            var dot = name.LastIndexOf('.');
            return dot >= 0 && Regex.IsMatch(name, @"^[a-zA-Z_0-9.\-()%]+$") ? name.Substring(dot + 1) : "";
        }

        public string GetMimeTypeFromExtension(string extension) =>
            extension != null && types.TryGetValue(extension.ToLowerInvariant(), out var t) ? t : null;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }

        /// <summary>
        /// The real attribute only writes a manifest entry and has no Matches; this one checks just
        /// the action, scheme and host, ignores Categories and rejects an intent without data.
        /// </summary>
        public bool Matches(Intent intent) =>
            Actions.Contains(intent.Action) && intent.Data != null
            && (DataScheme == null || DataScheme == intent.Data.Scheme) && (DataHost == null || DataHost == intent.Data.Host);
    }

    public class Application : Context
    {
        /// <summary>The application context, made by the phone when it installs the app.</summary>
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        public Activity() => Window = new Android.Views.Window(this);
        public Android.Views.Window Window { get; }
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }

        /// <summary>
        /// Runs OnPause, OnStop and OnDestroy at once, before returning, unlike Android, which runs
        /// them later through the system.
        /// </summary>
        public void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            DeviceHost.Print("[activity] " + GetType().Name + " finishes");
            OnPause(); OnStop(); OnDestroy();
            DeviceHost.Finished(this);
        }

        // The system's side of the life cycle, called by the stand-in phone.
        public void PerformCreate(Bundle bundle) { OnCreate(bundle); OnStart(); OnResume(); }
        /// <summary>
        /// Replaces Intent before OnNewIntent, unlike Android, where the activity's Intent keeps
        /// the first intent unless the activity sets it.
        /// </summary>
        public void PerformNewIntent(Intent intent) { Intent = intent; OnNewIntent(intent); }
        public void PerformPause() { OnPause(); OnStop(); }
        public void PerformResume() { OnStart(); OnResume(); }
    }
}

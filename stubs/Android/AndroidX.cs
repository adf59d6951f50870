// Stand-in for the AndroidX members the head calls: ContextCompat.CheckSelfPermission,
// ActivityCompat.RequestPermissions (the phone answers like the system dialog, later, on the
// main thread), FileProvider.GetUriForFile (reads the app's manifest <provider> and its paths
// file), and AppCompatActivity as the base of FormsAppCompatActivity.
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Standin;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            DeviceHost.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
    }

    public class FileProvider : Java.Lang.Object
    {
        /// <summary>content://authority/root-name/encoded-relative-path, for a file under one of the provider's roots.</summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var roots = DeviceHost.Manifest.ProviderRoots(authority)
                ?? throw new Java.Lang.IllegalArgumentException("Couldn't find meta-data for provider with authority " + authority);
            var path = Path.GetFullPath(file.Path);
            var root = roots.Where(r => path.StartsWith(r.Path.TrimEnd('/') + "/")).OrderByDescending(r => r.Path.Length).FirstOrDefault();
            if (root.Name == null) throw new Java.Lang.IllegalArgumentException("Failed to find configured root that contains " + path);
            var relative = path.Substring(root.Path.TrimEnd('/').Length + 1);
            var uri = Android.Net.Uri.Parse("content://" + authority + "/" + Android.Net.Uri.Encode(root.Name) + "/" + Android.Net.Uri.Encode(relative, "/"));
            DeviceHost.ContentFiles[uri.ToString()] = path;
            return uri;
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The phone grants what the manifest declares, then answers the activity on the main thread.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var results = permissions.Select(p => DeviceHost.Manifest.Permissions.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            for (var i = 0; i < permissions.Length; i++)
            {
                DeviceHost.Print($"[permission] {permissions[i]}: {results[i]}");
                if (results[i] == Permission.Granted) DeviceHost.Granted.Add(permissions[i]);
            }
            DeviceHost.Looper.Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, results));
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity { }
}

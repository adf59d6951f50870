// Stand-in for Xamarin.Essentials (its working half lives on the phone). Only the members the app
// calls; the stand-in phone sets the device's answers (app version, model, network state), and
// what would open another app (a map, a link) is printed.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) => NetworkAccess = access;

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        /// <summary>
        /// Starts at Internet and is settable here, raising ConnectivityChanged only when the value
        /// changes; Xamarin.Essentials gives a get-only property read from the phone.
        /// </summary>
        static NetworkAccess access = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The phone's network state; the stand-in phone changes it.</summary>
        public static NetworkAccess NetworkAccess
        {
            get => access;
            set
            {
                if (access == value)
                    return;
                access = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string name;

        DevicePlatform(string name) => this.name = name;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        public bool Equals(DevicePlatform other) => name == other.name;
        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);
        public override int GetHashCode() => name?.GetHashCode() ?? 0;
        public override string ToString() => name;
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public static class DeviceInfo
    {
        public static string Manufacturer { get; set; } = "Standin";
        public static string Model { get; set; } = "Phone";
        public static string Name { get; set; } = "Waiter phone";
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;
    }

    public static class VersionTracking
    {
        public static string CurrentVersion { get; set; } = "1.0";
    }

    public class Placemark
    {
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string Thoroughfare { get; set; }
        public string Locality { get; set; }
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Placemark placemark, MapLaunchOptions options)
        {
            Console.WriteLine($"[Map] {options?.Name}: {placemark.Thoroughfare}, {placemark.Locality}, {placemark.AdminArea}, {placemark.CountryName}");
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task<bool> TryOpenAsync(Uri uri)
        {
            Console.WriteLine($"[Launcher] {uri}");
            // Always reports true here, whereas Xamarin.Essentials returns false when no app can
            // open the URI.
            return Task.FromResult(true);
        }
    }
}

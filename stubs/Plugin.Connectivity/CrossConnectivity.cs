// Stand-in for Plugin.Connectivity: the app asks only whether the phone is connected, which the
// stand-in takes from the Xamarin.Essentials stand-in's network state.
using Xamarin.Essentials;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();
    }

    public class ConnectivityImplementation
    {
        public bool IsConnected => Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet;
    }
}

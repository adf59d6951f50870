// Stand-in for Com.Example.Viva_library.Utils, the bridge to the card-terminal app, as the head's
// AndroidWalletApp.onRequest calls it: StartAnotherActivity(context, deep link, activity) opens the
// terminal's vivapayclient:// link with a VIEW intent; the phone prints it. The terminal answers
// later through the link's callback URI (the phone's `open` command).
using Android.App;
using Android.Content;

namespace Com.Example.Viva_library
{
    public class Utils
    {
        public static void StartAnotherActivity(Context context, string url, Activity activity)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            if (activity != null) activity.StartActivity(intent);
            else context.StartActivity(intent.AddFlags(ActivityFlags.NewTask));
        }
    }
}

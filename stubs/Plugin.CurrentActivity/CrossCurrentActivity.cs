// Stand-in for Plugin.CurrentActivity as the head uses it: MainActivity calls
// CrossCurrentActivity.Current.Init(activity, bundle), and MediaService reads .Activity.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public class CrossCurrentActivity : ICurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CrossCurrentActivity();

        /// <summary>The activity in front; null until Init.</summary>
        public Activity Activity { get; set; }
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

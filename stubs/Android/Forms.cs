// Stand-in for Xamarin.Forms.Platform.Android as the head and its MainActivity use it:
// Forms.Init (installs headless platform services: RuntimePlatform "Android", Device.Info, the
// system resources, the main thread as Forms' UI thread), Forms.Context, FormsAppCompatActivity
// (LoadApplication and the app's start/sleep/resume), ExportRendererAttribute with Forms' own
// Registrar, and the renderer chain down to SwitchRenderer, whose Control is a stand-in switch.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Standin;
using Xamarin.Forms.Internals;
using XF = Xamarin.Forms;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        /// <summary>handler: the Forms element type; target: the renderer type.</summary>
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            var metrics = activity.Resources.DisplayMetrics;
            Device.PlatformServices = new AndroidPlatformServices(DeviceHost.Looper);
            Ticker.SetDefault(null);   // the animation ticker of an earlier start ran on an earlier main thread
            Device.Info = new AndroidDeviceInfo(metrics);
            // Always a phone here, unlike Forms on Android, which picks phone or tablet from the
            // device's screen.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, unlike Forms on Android, whose system resources hold its built-in
        /// text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        readonly Android.Util.DisplayMetrics m;
        public AndroidDeviceInfo(Android.Util.DisplayMetrics metrics) => m = metrics;
        public override Size PixelScreenSize => new Size(m.WidthPixels, m.HeightPixels);
        public override Size ScaledScreenSize => new Size(m.WidthPixels / m.Density, m.HeightPixels / m.Density);
        public override double ScalingFactor => m.Density;
    }

    sealed class AndroidTicker : Ticker
    {
        readonly MainLooper looper;
        Timer timer;
        public AndroidTicker(MainLooper looper) => this.looper = looper;
        protected override void EnableTimer() => timer = new Timer(_ => looper.PostTick(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainLooper looper;
        public AndroidPlatformServices(MainLooper looper) => this.looper = looper;

        public bool IsInvokeRequired => !looper.IsCurrent;
        public void BeginInvokeOnMainThread(Action action) => looper.Post(action);
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always Light, unlike Forms on Android, which reads the device's dark-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public Ticker CreateTicker() => new AndroidTicker(looper);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => looper.PostTick(() =>
            {
                var again = false;
                try { again = callback(); }
                finally { if (!again) timer.Dispose(); }   // false or a crash stops it
            }), null, interval, interval);
        }

        // Android's sizes in dp for Forms' named font sizes.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Caption => 12, NamedSize.Header => 96, NamedSize.Title => 24,
            NamedSize.Subtitle => 16, _ => 14,
        };

        /// <summary>No real layout: a guess from the text, about half an em per character.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            var font = view.GetType().GetProperty("FontSize")?.GetValue(view) is double f && f > 0 ? f : 14;
            var width = Math.Min(text.Length * font * 0.55 + 16, double.IsInfinity(widthConstraint) ? 10000 : widthConstraint);
            return new SizeRequest(new Size(width, font * 1.5 + 16));
        }

        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }
        /// <summary>
        /// Every name gives Color.Default, unlike Forms on Android, which looks the name up among
        /// Android's colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;
        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            await (await http.GetAsync(uri, cancellationToken)).Content.ReadAsStreamAsync();
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage(DeviceHost.FilesDir);
        public void OpenUriAction(Uri uri) => Android.App.Application.Context.StartActivity(
            new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())).SetFlags(ActivityFlags.NewTask));
        /// <summary>
        /// Only prints, unlike Forms on Android, which ends the activity.
        /// </summary>
        public void QuitApplication() => DeviceHost.Print("[system] the app asked to quit");
    }

    /// <summary>The app's own storage (Forms keeps its image cache there): a folder of the app's files.</summary>
    sealed class AppStorage : IIsolatedStorageFile
    {
        readonly string root;
        public AppStorage(string root) => this.root = root;
        string Full(string path) => Path.Combine(root, path.TrimStart('/'));

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        XF.Application application;
        bool started;

        /// <summary>The app the activity shows.</summary>
        public XF.Application FormsApplication => application;

        protected void LoadApplication(XF.Application application)
        {
            // Only records the app and makes it Application.Current, unlike Forms on Android,
            // which also builds and shows the renderers of the app's main page.
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            XF.Application.Current = application;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (!started) { started = true; application?.SendStart(); }
        }

        protected override void OnResume() { base.OnResume(); if (started && paused) { paused = false; application?.SendResume(); } }
        bool paused;
        protected override void OnPause() { base.OnPause(); paused = true; application?.SendSleep(); }

        /// <summary>The top modal page, else the main page, may take the back button; otherwise the activity finishes.</summary>
        public override void OnBackPressed()
        {
            var main = application?.MainPage;
            var modals = main?.Navigation.ModalStack;
            var top = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
            if (top != null && top.SendBackButtonPressed()) return;
            base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : XF.Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : XF.IRegisterable, IDisposable
    {
        XF.VisualElement Element { get; }
        global::Android.Views.View View { get; }
        void SetElement(XF.VisualElement element);
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup { public FormsViewGroup(Context context) : base(context) { } }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : XF.VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }
        public TElement Element { get; private set; }
        XF.VisualElement IVisualElementRenderer.Element => Element;
        public global::Android.Views.View View => this;

        public void SetElement(TElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null) element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
        }
        void IVisualElementRenderer.SetElement(XF.VisualElement element) => SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : XF.View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }
        public TNativeView Control { get; private set; }
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    /// <summary>Keeps a Forms Switch and a native Switch in step through the native listener slot.</summary>
    public class SwitchRenderer : ViewRenderer<XF.Switch, global::Android.Widget.Switch>, global::Android.Widget.CompoundButton.IOnCheckedChangeListener
    {
        public SwitchRenderer(Context context) : base(context) { }
        [Obsolete("This constructor is obsolete as of version 2.5. Please use SwitchRenderer(Context) instead.")]
        public SwitchRenderer() : base(XF.Forms.Context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<XF.Switch> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null) return;
            if (Control == null)
            {
                SetNativeControl(new global::Android.Widget.Switch(Context));
                Control.SetOnCheckedChangeListener(this);
            }
            Control.Checked = e.NewElement.IsToggled;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == XF.Switch.IsToggledProperty.PropertyName) Control.Checked = Element.IsToggled;
        }

        void global::Android.Widget.CompoundButton.IOnCheckedChangeListener.OnCheckedChanged(global::Android.Widget.CompoundButton buttonView, bool isChecked) =>
            ((XF.IElementController)Element).SetValueFromRenderer(XF.Switch.IsToggledProperty, isChecked);

        protected override void Dispose(bool disposing)
        {
            if (disposing) Control?.SetOnCheckedChangeListener(null);
            base.Dispose(disposing);
        }
    }
}

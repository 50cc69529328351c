// Stands in for Xamarin.Forms.Platform.Android's Forms.Init: the platform services Forms asks the
// device for (main thread, timers, font sizes, system resources, screen), with no renderer.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// The Forms platform of the Linux device.
    /// </summary>
    public sealed class FormsPlatform : IPlatformServices
    {
        private readonly UiThread _uiThread;

        private FormsPlatform(UiThread uiThread) => _uiThread = uiThread;

        /// <summary>
        /// Sets Forms and Xamarin.Essentials up to run on the given main thread as an Android phone;
        /// call it on that thread.
        /// </summary>
        public static void Init(UiThread uiThread)
        {
            Device.PlatformServices = new FormsPlatform(uiThread);
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Xamarin.Essentials.Platform.Init(uiThread);
        }

        /// <summary>
        /// Receives the URIs Forms opens (Device.OpenUri); the host prints them.
        /// </summary>
        public static Action<Uri> UriOpened { get; set; }

        /// <summary>
        /// Raised when the app asks to quit.
        /// </summary>
        public static event Action QuitRequested;

        public bool IsInvokeRequired => !_uiThread.IsCurrent;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _uiThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new TimerTicker(_uiThread);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        /// <summary>
        /// Android's text sizes, in device-independent units.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Nothing is fetched from outside this machine: remote images stay empty.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());

        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Xamarin.Essentials.FileSystem.AppDataDirectory);

        public void OpenUriAction(Uri uri) => UriOpened?.Invoke(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _uiThread.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }

        public void QuitApplication() => QuitRequested?.Invoke();

        /// <summary>
        /// Nothing is drawn, so every view asks for the same small size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));

        /// <summary>
        /// A phone screen of 1080 x 2340 pixels at density 2.75.
        /// </summary>
        private sealed class ScreenInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);

            public override Size ScaledScreenSize => new Size(1080 / 2.75, 2340 / 2.75);

            public override double ScalingFactor => 2.75;
        }

        /// <summary>
        /// The system's styles and sizes, as the Android platform provides them.
        /// </summary>
        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary
            {
                [Device.Styles.BodyStyleKey] = new Style(typeof(Label)),
                [Device.Styles.TitleStyleKey] = new Style(typeof(Label)),
                [Device.Styles.SubtitleStyleKey] = new Style(typeof(Label)),
                [Device.Styles.CaptionStyleKey] = new Style(typeof(Label)),
                [Device.Styles.ListItemTextStyleKey] = new Style(typeof(Label)),
                [Device.Styles.ListItemDetailTextStyleKey] = new Style(typeof(Label)),
            };
        }

        /// <summary>
        /// Drives Forms animations from a 16 ms timer on the main thread.
        /// </summary>
        private sealed class TimerTicker : Ticker
        {
            private readonly UiThread _uiThread;
            private Timer _timer;

            public TimerTicker(UiThread uiThread) => _uiThread = uiThread;

            protected override void EnableTimer() => _timer = new Timer(_ => _uiThread.Post(__ => SendSignals(16), null), null, 16, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }

        /// <summary>
        /// Forms' application store, kept in a folder.
        /// </summary>
        private sealed class IsolatedStorage : IIsolatedStorageFile
        {
            private readonly string _root;

            public IsolatedStorage(string root) => _root = root;

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Path.Combine(_root, path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Path.Combine(_root, path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Path.Combine(_root, path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTime(Path.Combine(_root, path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.None);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Path.Combine(_root, path), mode, access, share));
        }
    }
}

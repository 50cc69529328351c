// Stand-in for Xamarin.Essentials' per-platform Platform class: on Linux it holds what a device
// would supply — the data folder, the main thread, the network switch and the hook that opens URIs.
using System;
using System.IO;
using System.Threading;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The machine's side of Xamarin.Essentials: set up by the host before the app starts.
    /// </summary>
    public static class Platform
    {
        private static string _dataDirectory;
        private static SynchronizationContext _mainContext;
        private static Thread _mainThread;

        /// <summary>
        /// The folder holding all of the app's files: the PRIBEZA_DATA environment variable, or
        /// ~/.pribeza when it is not set.
        /// </summary>
        public static string DataDirectory
        {
            get => _dataDirectory ?? (_dataDirectory = Environment.GetEnvironmentVariable("PRIBEZA_DATA") is string path && path.Length > 0
                ? path
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pribeza"));
            set => _dataDirectory = value;
        }

        /// <summary>
        /// Receives each URI the app opens (browser, launcher, composed e-mail); by default nothing.
        /// </summary>
        public static Action<Uri> UriOpened { get; set; }

        /// <summary>
        /// Names the calling thread as the main thread and the context that runs work on it.
        /// </summary>
        public static void Init(SynchronizationContext mainContext)
        {
            _mainContext = mainContext;
            _mainThread = Thread.CurrentThread;
        }

        internal static bool IsMainThread => _mainThread == null || _mainThread == Thread.CurrentThread;

        internal static void Post(Action action) => _mainContext.Post(_ => action(), null);

        internal static string EnsureDirectory(string name)
        {
            var path = Path.Combine(DataDirectory, name);
            Directory.CreateDirectory(path);
            return path;
        }

        internal static void OpenUri(Uri uri) => UriOpened?.Invoke(uri);
    }
}

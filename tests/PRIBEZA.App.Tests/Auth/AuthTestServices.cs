/*
 * Builds a fresh set of in-memory service doubles and registers each one in the static
 * ServiceContainer when constructed, so the Auth code under test resolves these instead of device
 * services. Tests keep the instance to reach the doubles that hold state: logged errors,
 * preferences, secure storage values and every HTTP request. All HTTP traffic goes through one
 * RecordingHandler whose Respond the test sets. Each instance owns a unique temp cache folder,
 * which Dispose deletes, so the instance must be disposed after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Services;
using PRIBEZA.App.Auth.Services.Interfaces;
using TinyMessenger;
using Xamarin.Essentials;

namespace PRIBEZA.App.Tests.Auth
{
    /// <summary>
    /// Registers in-memory doubles of the services Auth resolves, so its logic runs without a device.
    /// Services Auth uses across tests share one static container, so the Auth tests run one at a time.
    /// </summary>
    internal sealed class AuthTestServices : IDisposable
    {
        internal AuthTestServices()
        {
            // A new GUID in format N (32 hex digits, no dashes) gives each instance its own
            // folder, so cached files such as a downloaded key set never carry over between tests.
            CacheDirectory = Path.Combine(Path.GetTempPath(), "auth-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(CacheDirectory);

            // Registration happens in the constructor, so a test class must create this object
            // before anything is resolved. The test classes do this in a field initializer, which
            // runs before their constructor bodies register further services.
            ServiceContainer.RegisterSingleton<ILoggingService>(Logging);
            ServiceContainer.RegisterSingleton<IAppPreferencesService>(Preferences);
            ServiceContainer.RegisterSingleton<ISecureStorageService>(SecureStorage);
            ServiceContainer.RegisterSingleton<IFileSystemService>(new FileSystemDouble(CacheDirectory));
            ServiceContainer.RegisterSingleton<IDeviceInfoService>(new DeviceInfoDouble());
            ServiceContainer.RegisterSingleton<IAppInfoService>(new AppInfoDouble());
            ServiceContainer.RegisterSingleton<IBiometricService>(new BiometricDouble());
            ServiceContainer.RegisterSingleton<ITinyMessengerHub>(new TinyMessengerHub());
            // Every HttpClient the HTTP double hands out shares this one handler, so Requests
            // collects traffic from all clients in the order it is sent.
            ServiceContainer.RegisterSingleton<IHttpService>(new HttpDouble(Handler));
        }

        internal string CacheDirectory { get; }

        internal LoggingDouble Logging { get; } = new LoggingDouble();

        internal PreferencesDouble Preferences { get; } = new PreferencesDouble();

        internal SecureStorageDouble SecureStorage { get; } = new SecureStorageDouble();

        /// <summary>
        /// Answers every HTTP request Auth sends; set Respond in the test.
        /// </summary>
        internal RecordingHandler Handler { get; } = new RecordingHandler();

        public void Dispose()
        {
            // The delete is recursive, so it also removes whatever Auth wrote below the cache
            // folder, such as Auth/jwks.json.
            Directory.Delete(CacheDirectory, true);
        }

        internal sealed class LoggingDouble : ILoggingService
        {
            internal List<Exception> Errors { get; } = new List<Exception>();

            public void LogError(Exception ex) => Errors.Add(ex);
        }

        internal sealed class PreferencesDouble : IAppPreferencesService
        {
            private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

            public void SaveAppPreference(string preferenceKey, string preferenceValue) => _values[preferenceKey] = preferenceValue;

            /// <summary>
            /// Returns null both for a missing key and for a value saved through the generic
            /// overload that is not a string.
            /// </summary>
            public string GetAppPreference(string preferenceKey) => _values.TryGetValue(preferenceKey, out var value) ? value as string : null;

            public T GetAppPreference<T>(string preferenceKey) => GetAppPreference(preferenceKey, default(T));

            /// <summary>
            /// The stored object is cast straight to T, so a value must be read as the type it was
            /// saved with; for example, an int saved and then read as long throws
            /// InvalidCastException.
            /// </summary>
            public T GetAppPreference<T>(string preferenceKey, T defaultValue) => _values.TryGetValue(preferenceKey, out var value) ? (T)value : defaultValue;

            public void SaveAppPreference<T>(string preferenceKey, T preferenceValue) => _values[preferenceKey] = preferenceValue;
        }

        internal sealed class SecureStorageDouble : ISecureStorageService
        {
            internal Dictionary<string, string> Values { get; } = new Dictionary<string, string>();

            public void SaveValue(string key, string value) => Values[key] = value;

            public string GetValue(string key) => Values.TryGetValue(key, out var value) ? value : null;

            public void DeleteValue(string key) => Values.Remove(key);

            public void ClearAllValues() => Values.Clear();
        }

        private sealed class FileSystemDouble : IFileSystemService
        {
            internal FileSystemDouble(string cacheDirectory) => CacheDirectory = cacheDirectory;

            public string CacheDirectory { get; }
        }

        private sealed class DeviceInfoDouble : IDeviceInfoService
        {
            public string Model => "Test";

            public string Manufacturer => "Test";

            public string Name => "Test";

            public string VersionString => "1.0";

            public Version Version => new Version(1, 0);

            public DevicePlatform Platform => DevicePlatform.Unknown;

            public DeviceIdiom Idiom => DeviceIdiom.Phone;

            public bool IsUnitTest => true;
        }

        private sealed class AppInfoDouble : IAppInfoService
        {
            public Version Version => new Version(3, 1);

            public string VersionString => "3.1";

            public string BuildString => "1";
        }

        private sealed class BiometricDouble : IBiometricService
        {
            public string Description => "Touch ID";

            public BiometricStatus Status => BiometricStatus.Enrolled;

            public Task<BiometricResult> Authenticate(string titleText, string subtitleText, string fallbackText, string cancelText) => Task.FromResult(BiometricResult.Successful);
        }

        private sealed class HttpDouble : IHttpService
        {
            private readonly HttpMessageHandler _handler;

            internal HttpDouble(HttpMessageHandler handler) => _handler = handler;

            /// <summary>
            /// disposeHandler is false, so disposing one client leaves the shared RecordingHandler
            /// usable for the next client and keeps its recorded requests.
            /// </summary>
            public HttpClient GetHttpClient(TimeSpan timeout) => new HttpClient(_handler, false) { Timeout = timeout };
        }

        /// <summary>
        /// Keeps each request (with its body read) and answers it with Respond.
        /// </summary>
        internal sealed class RecordingHandler : HttpMessageHandler
        {
            internal List<(HttpRequestMessage Request, string Body)> Requests { get; } = new List<(HttpRequestMessage, string)>();

            internal Func<HttpRequestMessage, HttpResponseMessage> Respond { get; set; }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // The body is read as text before Respond runs and is stored with the request, so
                // tests can inspect form or JSON bodies after the send has finished. Requests
                // without content record null.
                var body = request.Content == null ? null : await request.Content.ReadAsStringAsync(cancellationToken);
                // The lock keeps Add consistent if Auth sends on several clients at once.
                lock (Requests)
                {
                    Requests.Add((request, body));
                }

                // Respond must be set before Auth sends anything. Its message is returned as is,
                // so a redirect such as 303 reaches the caller and is not followed.
                return Respond(request);
            }
        }
    }
}

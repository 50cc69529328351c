using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// Preferences kept as JSON text in a store that outlives the service, as a device's preferences
    /// file outlives the app: a new instance over the same store is the app after a restart.
    /// </summary>
    internal sealed class PreferencesFileDouble : IAppPreferencesService
    {
        private readonly Dictionary<string, string> _file;

        internal PreferencesFileDouble(Dictionary<string, string> file) => _file = file;

        public void SaveAppPreference(string preferenceKey, string preferenceValue) => SaveAppPreference<string>(preferenceKey, preferenceValue);

        public string GetAppPreference(string preferenceKey) => GetAppPreference<string>(preferenceKey, null);

        public T GetAppPreference<T>(string preferenceKey) => GetAppPreference(preferenceKey, default(T));

        public T GetAppPreference<T>(string preferenceKey, T defaultValue) =>
            _file.TryGetValue(preferenceKey, out var json) ? JsonConvert.DeserializeObject<T>(json) : defaultValue;

        public void SaveAppPreference<T>(string preferenceKey, T preferenceValue) => _file[preferenceKey] = JsonConvert.SerializeObject(preferenceValue);
    }
}

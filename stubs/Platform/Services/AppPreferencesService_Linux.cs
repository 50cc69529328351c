// Stands in for PRIBEZA.App.Droid's AppPreferencesService_Android (shared preferences): the
// preferences are a JSON file, "preferences.json" in the data folder, of keys and text values;
// other types are stored as their JSON text.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The app's preferences.
    /// </summary>
    public class AppPreferencesService_Linux : IAppPreferencesService
    {
        private readonly object _lock = new object();

        private static string FilePath => Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "preferences.json");

        /// <summary>
        /// Saves the value; null removes the key.
        /// </summary>
        public void SaveAppPreference(string preferenceKey, string preferenceValue)
        {
            lock (_lock)
            {
                var values = Read();
                if (preferenceValue == null)
                {
                    values.Remove(preferenceKey);
                }
                else
                {
                    values[preferenceKey] = preferenceValue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        public string GetAppPreference(string preferenceKey)
        {
            lock (_lock)
            {
                return Read().TryGetValue(preferenceKey, out var value) ? value : null;
            }
        }

        public T GetAppPreference<T>(string preferenceKey) => GetAppPreference(preferenceKey, default(T));

        public T GetAppPreference<T>(string preferenceKey, T defaultValue)
        {
            var value = GetAppPreference(preferenceKey);
            if (value == null)
            {
                return defaultValue;
            }
            return typeof(T) == typeof(string) ? (T)(object)value : JsonConvert.DeserializeObject<T>(value);
        }

        public void SaveAppPreference<T>(string preferenceKey, T preferenceValue) =>
            SaveAppPreference(preferenceKey, preferenceValue == null ? null : preferenceValue as string ?? JsonConvert.SerializeObject(preferenceValue));

        private static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();
    }
}

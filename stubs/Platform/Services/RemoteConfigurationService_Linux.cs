// Stands in for PRIBEZA.App.Droid's RemoteConfigurationService_Android (Firebase): what the
// operator publishes is the file "remote_configuration.json" in the data folder, a JSON object of
// parameter keys and text values ({ "feature_taxtimelifecycle_latest_year": "2024-25" }), laid over
// the defaults the app declares at each fetch. With no file every parameter answers its default.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Remote configuration: the app's defaults, overlaid by the published values.
    /// </summary>
    public class RemoteConfigurationService_Linux : IRemoteConfigurationService
    {
        private readonly Dictionary<string, object> _defaults = new Dictionary<string, object>();
        private Dictionary<string, object> _values = new Dictionary<string, object>();

        private static string FilePath => Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "remote_configuration.json");

        public Task Initialise(Dictionary<string, object> defaultValues)
        {
            foreach (var value in defaultValues)
            {
                _defaults[value.Key] = value.Value;
            }
            _values = new Dictionary<string, object>(_defaults);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lays the published values over the defaults: Success when that changed any value.
        /// </summary>
        public Task<FetchStatus> Fetch(int interval)
        {
            var values = new Dictionary<string, object>(_defaults);
            var published = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : null;
            foreach (var value in published ?? new Dictionary<string, object>())
            {
                values[value.Key] = value.Value;
            }
            var previous = _values;
            _values = values;
            var changed = values.Count != previous.Count || values.Keys.Any(x => GetString(x) != Text(previous, x));
            return Task.FromResult(changed ? FetchStatus.Success : FetchStatus.Unchanged);
        }

        /// <summary>
        /// The value as text, as Firebase gives it: empty when the key has no value.
        /// </summary>
        public string GetString(string key) => Text(_values, key);

        public bool GetBoolean(string key) => GetString(key) == "true";

        private static string Text(Dictionary<string, object> values, string key) => values.TryGetValue(key, out var value) && value != null
            ? (value is bool flag ? (flag ? "true" : "false") : value.ToString())
            : string.Empty;
    }
}

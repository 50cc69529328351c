// Stands in for 005's RemoteConfigurationService_Android (Firebase): no remote values exist here,
// so every parameter answers the default the app declares.
using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Remote configuration that holds the app's defaults.
    /// </summary>
    public class RemoteConfigurationService_Linux : IRemoteConfigurationService
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Task Initialise(Dictionary<string, object> defaultValues)
        {
            foreach (var value in defaultValues)
            {
                _values[value.Key] = value.Value;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// There is nothing newer to fetch.
        /// </summary>
        public Task<FetchStatus> Fetch(int interval) => Task.FromResult(FetchStatus.Unchanged);

        /// <summary>
        /// The value as text, as Firebase gives it: empty when the key has no value.
        /// </summary>
        public string GetString(string key) => _values.TryGetValue(key, out var value) && value != null
            ? (value is bool flag ? (flag ? "true" : "false") : value.ToString())
            : string.Empty;

        public bool GetBoolean(string key) => GetString(key) == "true";
    }
}

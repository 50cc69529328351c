using System.Collections.Generic;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Tests.App
{
    /// <summary>
    /// Remote configuration that answers each key with its published value, or else with the
    /// default it was initialised with.
    /// </summary>
    public class TestRemoteConfigurationService : IRemoteConfigurationService
    {
        private Dictionary<string, object> _defaultValues = new Dictionary<string, object>();

        /// <summary>
        /// Values published remotely, by key.
        /// </summary>
        public Dictionary<string, object> PublishedValues { get; } = new Dictionary<string, object>();

        public Task Initialise(Dictionary<string, object> defaultValues)
        {
            _defaultValues = defaultValues;
            return Task.CompletedTask;
        }

        public Task<FetchStatus> Fetch(int interval) => Task.FromResult(FetchStatus.Unchanged);

        public string GetString(string key) => Get(key)?.ToString();

        public bool GetBoolean(string key) => Get(key) is bool value && value;

        private object Get(string key)
        {
            return PublishedValues.TryGetValue(key, out var published) ? published
                : _defaultValues.TryGetValue(key, out var defaultValue) ? defaultValue
                : null;
        }
    }
}

using System.Collections.Generic;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IRemoteConfigurationService
    {
        /// <summary>
        /// Initialises service and remote configuration.
        /// Should only be called once.
        /// </summary>
        Task Initialise(Dictionary<string, object> defaultValues);

        /// <summary>
        /// interval is a plain int; its unit is left to the implementation.
        /// </summary>
        Task<FetchStatus> Fetch(int interval);

        string GetString(string key);

        bool GetBoolean(string key);
    }
}

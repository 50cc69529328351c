using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Diagnostics
{
    /// <summary>
    /// Wraps the logs under a "logs" key. Logs is null unless assigned.
    /// </summary>
    public class LogContainer
    {
        /// <summary>
        /// Gets or sets logs array.
        /// </summary>
        /// <value>Logs array.</value>
        [JsonProperty("logs")]
        public IList<Log> Logs { get; set; }
    }
}

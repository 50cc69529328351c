using Newtonsoft.Json;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A binary loaded by the app, listed in crash reports and diagnostic logs.
    /// </summary>
    public class Binary
    {
        /// <summary>
        /// The binary's id.
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The address it starts at.
        /// </summary>
        [JsonProperty("startAddress")]
        public string StartAddress { get; set; }

        /// <summary>
        /// The address it ends at.
        /// </summary>
        [JsonProperty("endAddress")]
        public string EndAddress { get; set; }

        /// <summary>
        /// Its name.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Its path on the device.
        /// </summary>
        [JsonProperty("path")]
        public string Path { get; set; }
    }
}

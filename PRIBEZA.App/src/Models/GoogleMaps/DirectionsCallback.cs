using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    /// <summary>
    /// The answer of a directions request, as the maps page hands it back.
    /// </summary>
    public class DirectionsCallback
    {
        /// <summary>
        /// Whether a route was found.
        /// </summary>
        [JsonProperty("status")]
        public DirectionsStatus Status { get; set; }

        /// <summary>
        /// The routes found.
        /// </summary>
        [JsonProperty("result")]
        public DirectionsResult Result { get; set; }
    }
}

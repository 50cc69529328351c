using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    /// <summary>
    /// The answer of a reverse geocoding request, as the maps page hands it back.
    /// </summary>
    public class GeocodingCallback
    {
        /// <summary>
        /// Whether an address was found.
        /// </summary>
        [JsonProperty("status")]
        public GeocoderStatus Status { get; set; }

        /// <summary>
        /// The addresses, best first.
        /// </summary>
        [JsonProperty("results")]
        public List<GeocoderResult> Results { get; set; }
    }
}

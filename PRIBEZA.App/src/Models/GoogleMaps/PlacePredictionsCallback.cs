using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    /// <summary>
    /// The answer of a place predictions request, as the maps page hands it back.
    /// </summary>
    public class PlacePredictionsCallback
    {
        /// <summary>
        /// Whether predictions were found.
        /// </summary>
        [JsonProperty("status")]
        public PlacesServiceStatus Status { get; set; }

        /// <summary>
        /// The predictions.
        /// </summary>
        [JsonProperty("result")]
        public List<AutocompletePrediction> Result { get; set; }
    }
}

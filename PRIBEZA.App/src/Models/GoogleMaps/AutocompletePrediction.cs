/*
 * Holds one autocomplete suggestion read from JSON: its display description and the place_id key
 * for that suggestion.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class AutocompletePrediction
    {
        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }
    }
}

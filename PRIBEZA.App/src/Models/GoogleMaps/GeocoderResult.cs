/*
 * Maps one geocoder result from JSON to its place_id and formatted_address strings.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class GeocoderResult
    {
        [JsonProperty("place_id")]
        public string PlaceId { get; set; }

        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }
    }
}

/*
 * Wraps the numeric value field of a JSON distance object as a double.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class Distance
    {
        [JsonProperty("value")]
        public double Value { get; set; }
    }
}

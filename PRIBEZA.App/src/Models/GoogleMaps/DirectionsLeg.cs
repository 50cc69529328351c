/*
 * Maps one route leg from JSON, keeping only its distance object.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class DirectionsLeg
    {
        [JsonProperty("distance")]
        public Distance Distance { get; set; }
    }
}

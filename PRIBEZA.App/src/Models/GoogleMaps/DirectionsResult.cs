/*
 * Top-level directions response from JSON, reduced to its list of routes; stays null if the field
 * is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class DirectionsResult
    {
        [JsonProperty("routes")]
        public List<DirectionsRoute> Routes { get; set; }
    }
}

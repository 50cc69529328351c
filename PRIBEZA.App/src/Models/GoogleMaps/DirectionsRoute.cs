/*
 * Maps one route from JSON: its list of legs and the overview_polyline field, read here as a plain
 * string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.GoogleMaps
{
    public class DirectionsRoute
    {
        [JsonProperty("legs")]
        public List<DirectionsLeg> Legs { get; set; }

        [JsonProperty("overview_polyline")]
        public string OverviewPolyline { get; set; }
    }
}

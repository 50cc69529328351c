/*
 * Places service status codes that Json.NET reads and writes as their EnumMember text, so
 * "REQUEST_DENIED" becomes RequestDenied; the set equals the directions codes without
 * MAX_WAYPOINTS_EXCEEDED.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace PRIBEZA.App.Models.GoogleMaps
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PlacesServiceStatus
    {
        [EnumMember(Value = "INVALID_REQUEST")]
        InvalidRequest,
        [EnumMember(Value = "NOT_FOUND")]
        NotFound,
        [EnumMember(Value = "OK")]
        OK,
        [EnumMember(Value = "OVER_QUERY_LIMIT")]
        OverQueryLimit,
        [EnumMember(Value = "REQUEST_DENIED")]
        RequestDenied,
        [EnumMember(Value = "UNKNOWN_ERROR")]
        UnknownError,
        [EnumMember(Value = "ZERO_RESULTS")]
        ZeroResults
    }
}

/*
 * Geocoding status codes that Json.NET converts through their EnumMember text, so
 * "OVER_QUERY_LIMIT" maps to OverQueryLimit. Unlike the directions codes, this set includes
 * "ERROR" and has no NOT_FOUND.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace PRIBEZA.App.Models.GoogleMaps
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GeocoderStatus
    {
        [EnumMember(Value = "ERROR")]
        Error,
        [EnumMember(Value = "INVALID_REQUEST")]
        InvalidRequest,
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

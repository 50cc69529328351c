/*
 * Error levels from the service, each written and read in JSON as a one-letter code.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    /// <summary>
    /// Error level returned by the service
    /// </summary>
    [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public enum Severity
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no named level.
        /// </summary>
        [EnumMember(Value = "E")]
        Error = 1,

        [EnumMember(Value = "W")]
        Warning = 2,

        [EnumMember(Value = "I")]
        Information = 3,

        [EnumMember(Value = "S")]
        Success = 4,
    }
}

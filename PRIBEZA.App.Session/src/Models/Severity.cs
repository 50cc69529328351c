using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// The level of a process message, written as its letter.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum Severity
    {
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

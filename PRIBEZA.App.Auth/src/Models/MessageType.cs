using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Represents a type of message that can occur.
    /// </summary>
    #region Public Enums
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MessageType
    {
        /// <summary>
        /// The information.
        /// </summary>
        [EnumMember(Value = "Information")]
        Information,

        /// <summary>
        /// The warning.
        /// </summary>
        [EnumMember(Value = "Warning")]
        Warning,

        /// <summary>
        /// The error.
        /// </summary>
        [EnumMember(Value = "Error")]
        Error
    }
    #endregion
}

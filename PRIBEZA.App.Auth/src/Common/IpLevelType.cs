using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Common
{
    /// <summary>
    /// Represents the type of IP Level that a user can be.
    /// </summary>
    #region Internal Enums
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum IpLevelType
    {
        /// <summary>
        /// The identity IP level.
        /// </summary>
        [EnumMember(Value = "identityIpLevel")]
        Identity,

        /// <summary>
        /// The client IP level.
        /// </summary>
        [EnumMember(Value = "clientIpLevel")]
        Client,

        /// <summary>
        /// The authorised IP level.
        /// </summary>
        [EnumMember(Value = "authorisedIpLevel")]
        Authorised
    }
    #endregion
}

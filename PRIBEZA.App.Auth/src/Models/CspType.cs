/*
 * Profile kinds that StringEnumConverter serializes as their EnumMember strings, with Device and
 * User each mapping to its own profile name.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Models
{
    #region Internal Enums
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum CspType
    {
        [EnumMember(Value = "PRIBEZADeviceProfile")]
        Device,

        [EnumMember(Value = "PRIBEZAUserProfile")]
        User
    }
    #endregion
}

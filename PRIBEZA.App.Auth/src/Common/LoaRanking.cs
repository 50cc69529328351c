/*
 * Level-of-assurance comparison results. StringEnumConverter writes each member as its EnumMember
 * string, for example Higher as "higher", and reads those strings back. Numeric values don't
 * follow rank: NotSet is 2.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Common
{
    #region Internal Enums
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum LoaRanking
    {
        [EnumMember(Value = "lower")]
        Lower,

        [EnumMember(Value = "higher")]
        Higher,

        [EnumMember(Value = "notset")]
        NotSet,

        [EnumMember(Value = "equal")]
        Equal,

        [EnumMember(Value = "unknown")]
        Unknown
    }
    #endregion
}

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Auth.Common
{
    #region Internal Enums
    /// <summary>
    /// Each value maps to a JSON name such as "identityLoaRanking", so renaming a member leaves its
    /// wire name unchanged.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    internal enum LoaRankingType
    {
        /// <summary>
        /// The identity LoA ranking.
        /// </summary>
        [EnumMember(Value = "identityLoaRanking")]
        Identity,

        /// <summary>
        /// The client LoA ranking.
        /// </summary>
        [EnumMember(Value = "clientLoaRanking")]
        Client,

        /// <summary>
        /// The authorised LoA ranking.
        /// </summary>
        [EnumMember(Value = "authorisedLoaRanking")]
        Authorised
    }
    #endregion
}

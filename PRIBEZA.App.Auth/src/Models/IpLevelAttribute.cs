using Newtonsoft.Json;
using PRIBEZA.App.Auth.Common;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// One identity proofing level, for example identityIpLevel = IP2.
    /// </summary>
    internal class IpLevelAttribute
    {
        [JsonProperty("name")]
        public IpLevelType Name { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}

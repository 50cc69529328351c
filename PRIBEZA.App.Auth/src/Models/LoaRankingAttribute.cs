using Newtonsoft.Json;
using PRIBEZA.App.Auth.Common;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// One ranking in a security attributes answer.
    /// </summary>
    internal class LoaRankingAttribute
    {
        [JsonProperty("name")]
        public LoaRankingType Name { get; set; }

        [JsonProperty("value")]
        public LoaRanking Value { get; set; }
    }
}

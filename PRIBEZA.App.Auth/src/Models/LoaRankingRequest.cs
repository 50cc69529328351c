using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEZA.App.Auth.Common;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Asks how the identity's and client's levels of assurance rank against what the service needs.
    /// </summary>
    internal class LoaRankingRequest
    {
        [JsonProperty("identityId")]
        public string IdentityId { get; set; }

        [JsonProperty("clientId")]
        public string ClientId { get; set; }

        [JsonProperty("rankingTypes")]
        public List<LoaRankingType> RankingTypes { get; set; }
    }
}

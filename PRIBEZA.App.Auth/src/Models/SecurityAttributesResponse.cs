using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The security attributes service's answer to a ranking request.
    /// </summary>
    internal class SecurityAttributesResponse
    {
        [JsonProperty("securityAttributes")]
        public List<LoaRankingAttribute> SecurityAttributes { get; set; }

        [JsonProperty("errorMessage")]
        public Message ErrorMessage { get; set; }

        /// <summary>
        /// True when there is no error and the attributes are present.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => ErrorMessage == null && SecurityAttributes != null;
    }
}

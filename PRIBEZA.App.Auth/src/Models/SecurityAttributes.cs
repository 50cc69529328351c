using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The identity proofing levels to set.
    /// </summary>
    internal class SecurityAttributes
    {
        [JsonProperty("ipLevelAttributes")]
        public List<IpLevelAttribute> IpLevelAttributes { get; set; }
    }
}

using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The identity provider's published signing keys.
    /// </summary>
    internal class JsonWebKeySet
    {
        [JsonProperty("keys")]
        public List<JsonWebKey> Keys { get; set; }

        /// <summary>
        /// True when the set holds at least one key.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => Keys != null && Keys.Any();

        /// <summary>
        /// The key with this id, or null.
        /// </summary>
        public JsonWebKey GetKey(string identifier) => Keys?.FirstOrDefault(x => x.KeyId == identifier);
    }
}

using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Sets an identity's or client's security attributes.
    /// </summary>
    internal class SecurityAttributesRequest
    {
        [JsonProperty("securityAttributes")]
        public SecurityAttributes SecurityAttributes { get; set; }
    }
}

using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The OpenID token endpoint's answer.
    /// </summary>
    internal class TokenResponse
    {
        [JsonProperty("id_token")]
        public string IdToken { get; set; }

        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// The OAuth error code, when the request failed.
        /// </summary>
        [JsonProperty("error")]
        public string Error { get; set; }

        /// <summary>
        /// True when there is no error and both tokens are present.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => string.IsNullOrWhiteSpace(Error) && !string.IsNullOrWhiteSpace(IdToken) && !string.IsNullOrWhiteSpace(AccessToken);
    }
}

using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// The issued certificate.
    /// </summary>
    internal class CredentialResponse
    {
        /// <summary>
        /// The base64 DER certificate.
        /// </summary>
        [JsonProperty("p7")]
        public string P7 { get; set; }

        [JsonProperty("errorMessage")]
        public Message ErrorMessage { get; set; }

        /// <summary>
        /// True when there is no error and a certificate is present.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => ErrorMessage == null && !string.IsNullOrWhiteSpace(P7);
    }
}

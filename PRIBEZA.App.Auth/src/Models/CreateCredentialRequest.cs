using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Asks the credential service to issue a certificate for a PKCS#10 request.
    /// </summary>
    internal class CreateCredentialRequest
    {
        [JsonProperty("cspType")]
        public CspType CspType { get; set; }

        /// <summary>
        /// The base64 DER certification request.
        /// </summary>
        [JsonProperty("p10")]
        public string P10 { get; set; }
    }
}

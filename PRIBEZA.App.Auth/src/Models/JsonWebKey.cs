using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PRIBEZA.App.Auth.Utilities;
using X509Certificate2 = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// One RSA key of the identity provider's key set.
    /// </summary>
    internal class JsonWebKey
    {
        [JsonProperty("kid")]
        public string KeyId { get; set; }

        /// <summary>
        /// The base64url modulus.
        /// </summary>
        [JsonProperty("n")]
        public string Modulus { get; set; }

        /// <summary>
        /// The base64url exponent.
        /// </summary>
        [JsonProperty("e")]
        public string Exponent { get; set; }

        /// <summary>
        /// The key's certificate chain (base64 DER), the first holding the key.
        /// </summary>
        [JsonProperty("x5c")]
        public List<string> CertificateChain { get; set; }

        /// <summary>
        /// True when the key's certificate has passed its NotAfter by the server clock. A key
        /// without a certificate does not expire.
        /// </summary>
        public bool IsExpired()
        {
            var certificate = CertificateChain?.FirstOrDefault();
            if (string.IsNullOrWhiteSpace(certificate))
            {
                return false;
            }

            var x509Certificate2 = new X509Certificate2(System.Convert.FromBase64String(certificate));
            return x509Certificate2.NotAfter.ToUniversalTime() <= DateTimeUtilities.ServerDateTime.UtcNow;
        }
    }
}

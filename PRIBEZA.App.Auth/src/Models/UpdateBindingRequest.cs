using System;
using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// Binds the user credential to the identity strength of the latest sign-in.
    /// </summary>
    internal class UpdateBindingRequest
    {
        [JsonProperty("strength")]
        public string Strength { get; set; }

        [JsonProperty("verificationDate")]
        public DateTime VerificationDate { get; set; }
    }
}

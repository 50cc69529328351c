using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// A credential task: its id, its state and how many seconds to wait before asking again.
    /// </summary>
    internal class TaskResponse
    {
        [JsonProperty("id")]
        public long? Id { get; set; }

        [JsonProperty("status")]
        public CredentialTaskStatus? Status { get; set; }

        /// <summary>
        /// Seconds until the task is expected to be done.
        /// </summary>
        [JsonProperty("eta")]
        public long? ETA { get; set; }

        [JsonProperty("errorMessage")]
        public Message ErrorMessage { get; set; }

        [JsonProperty("messages")]
        public List<Message> Messages { get; set; }

        /// <summary>
        /// False when the service sent an error, an error message, or the task ended without success.
        /// </summary>
        [JsonIgnore]
        public bool IsValid =>
            ErrorMessage == null
            && Messages?.Any(x => x.Type == MessageType.Error) != true
            && Status != CredentialTaskStatus.Cancelled
            && Status != CredentialTaskStatus.Failed
            && Status != CredentialTaskStatus.Timeout
            && Status != CredentialTaskStatus.TechnicalError;
    }
}

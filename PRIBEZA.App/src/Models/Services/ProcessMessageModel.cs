/*
 * Maps one process message from a response envelope: an id, a severity, a field name, message text
 * and section and sequence references kept as strings.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class ProcessMessageModel
    {       
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// No enum converter is attached, so when this model is serialized, Newtonsoft.Json writes
        /// Severity as its number.
        /// </summary>
        [JsonProperty("severity")]
        public Severity Severity { get; set; }

        [JsonProperty("messageFieldName")]
        public string MessageFieldName { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }
                    
        [JsonProperty("fdfSectionId")]
        public string FdfSectionId { get; set; }

        [JsonProperty("fdfFieldSequence")]
        public string FdfFieldSequence { get; set; }
    }
}

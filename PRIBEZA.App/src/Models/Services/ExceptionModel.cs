/*
 * Holds the message text and unique identifier read from the exception key of a ResponseModel
 * envelope.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class ExceptionModel
    {       
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("uniqueIdentifier")]
        public string UniqueIdentifier { get; set; }
    }
}

using Newtonsoft.Json;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// The exception a service answers with.
    /// </summary>
    internal class ExceptionModel
    {
        [JsonProperty("uniqueIdentifier")]
        public string UniqueIdentifier { get; set; }
    }
}

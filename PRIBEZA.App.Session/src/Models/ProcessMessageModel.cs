using Newtonsoft.Json;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// A message a service reports while processing a request.
    /// </summary>
    internal class ProcessMessageModel
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("severity")]
        public Severity Severity { get; set; }
    }
}

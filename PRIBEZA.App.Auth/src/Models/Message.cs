using Newtonsoft.Json;

namespace PRIBEZA.App.Auth.Models
{
    /// <summary>
    /// A message a service returns with its answer; its code is shown on the error screens.
    /// </summary>
    public class Message
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("type")]
        public MessageType Type { get; set; }
    }
}

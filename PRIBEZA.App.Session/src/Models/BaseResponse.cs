using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// The envelope of a JSON service answer: the response itself, or an exception, and the
    /// process messages.
    /// </summary>
    internal class BaseResponse<T>
    {
        [JsonProperty("response")]
        public T Response { get; set; }

        [JsonProperty("exception")]
        public ExceptionModel Exception { get; set; }

        [JsonProperty("processMessages")]
        public List<ProcessMessageModel> ProcessMessages { get; set; }
    }
}

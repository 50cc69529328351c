/*
 * Wraps any response type T with an exception object and a list of process messages in one JSON
 * envelope; Response stays null when its key is absent, and ProcessMessages starts empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class ResponseModel<T> where T : new()
    {    
        [JsonProperty("response")]
        public T Response { get; set; }

        [JsonProperty("exception")]
        public ExceptionModel Exception { get; set; }

        [JsonProperty("processMessages")]
        public List<ProcessMessageModel> ProcessMessages { get; set; } = new List<ProcessMessageModel>();       
    }
}

/*
 * Maps a JSON task code response to an optional count and a list of entries, each pairing a type
 * code and a code with a description; the list starts empty, so a response without taskCodeList
 * enumerates as zero items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class GetTaskCodesResponseModel
    {

        [JsonProperty("taskCount")]
        public int? TaskCount { get; set; }

        [JsonProperty("taskCodeList")]
        public List<TaskCodeModel> TaskCodeList { get; set; } = new List<TaskCodeModel>();

        // Model
        public class TaskCodeModel
        {
            [JsonProperty("taskTypeCode")]
            public string TaskTypeCode { get; set; }

            [JsonProperty("taskCode")]
            public string TaskCode { get; set; }

            [JsonProperty("taskDescription")]
            public string TaskDescription { get; set; }
        }
    }
}

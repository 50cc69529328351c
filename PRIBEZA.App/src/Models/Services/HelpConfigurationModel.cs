/*
 * Maps a JSON help configuration whose content array pairs screen names with file names; the list
 * starts empty when the content key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class HelpConfigurationModel
    {
        [JsonProperty("content")]
        public List<HelpContentItemModel> Content { get; set; } = new List<HelpContentItemModel>();

        public class HelpContentItemModel
        {
            [JsonProperty("screenName")]
            public string ScreenName { get; set; }
            [JsonProperty("fileName")]
            public string FileName { get; set; }

        }
    }
}

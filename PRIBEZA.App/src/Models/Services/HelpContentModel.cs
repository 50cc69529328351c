/*
 * Describes help content read from JSON as a list of items, each with a type, platform and
 * condition lists, accessibility text, a link and nested content. Elements of both content arrays
 * go through HelpContentJsonConverter, which decides how each element is read, while enum fields
 * are written and read by name through StringEnumConverter.
 */
using System.Collections.Generic;
using PRIBEZA.App.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIBEZA.App.Models.Services
{
    public class HelpContentModel
    {
        [JsonProperty("content", ItemConverterType = typeof(HelpContentJsonConverter))]
        public List<HelpItemModel> Content { get; set; } = new List<HelpItemModel>();

        public class HelpItemModel
        {
            [JsonProperty("type")]
            [JsonConverter(typeof(StringEnumConverter))]
            public ItemType ItemType { get; set; }

            [JsonProperty("platforms")]
            public List<string> Platforms { get; set; }

            [JsonProperty("conditions")]
            public List<string> Conditions { get; set; }

            [JsonProperty("accessibilityText")]
            public string AccessibilityText { get; set; }

            [JsonProperty("link")]
            public string Link { get; set; }

            /// <summary>
            /// Declared as List&lt;object&gt;, so the element types come from
            /// HelpContentJsonConverter and readers must type-check each one.
            /// </summary>
            [JsonProperty("content", ItemConverterType = typeof(HelpContentJsonConverter))]
            public List<object> Content { get; set; }
        }

        public class ContentItemModel
        {
            [JsonProperty("text")]
            public string Text { get; set; }

            [JsonProperty("style")]
            [JsonConverter(typeof(StringEnumConverter))]
            public Styles Style { get; set; }

            [JsonProperty("attributes", ItemConverterType = typeof(StringEnumConverter))]
            public List<Attributes> Attributes { get; set; }
        }
    }
}

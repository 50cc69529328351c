using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PRIBEZA.App.Models.Services;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Reads one element of help content: an element with a "type" is a help item (which holds
    /// content of its own), any other element is a piece of text.
    /// </summary>
    public class HelpContentJsonConverter : JsonConverter
    {
        #region Methods
        /// <inheritdoc />
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(object) || objectType == typeof(HelpContentModel.HelpItemModel) || objectType == typeof(HelpContentModel.ContentItemModel);
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var element = JToken.Load(reader);
            if (element.Type == JTokenType.String)
            {
                return new HelpContentModel.ContentItemModel { Text = element.Value<string>() };
            }

            return element["type"] != null
                ? (object)element.ToObject<HelpContentModel.HelpItemModel>(serializer)
                : element.ToObject<HelpContentModel.ContentItemModel>(serializer);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
        #endregion
    }
}

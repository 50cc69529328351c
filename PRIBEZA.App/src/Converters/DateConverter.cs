using System;
using System.Globalization;
using Newtonsoft.Json;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Extensions;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Reads and writes a date as text in the app's date format, dd/MM/yyyy; blank text is no date.
    /// </summary>
    public class DateConverter : JsonConverter<DateTime?>
    {
        #region Methods
        /// <inheritdoc />
        public override DateTime? ReadJson(JsonReader reader, Type objectType, DateTime? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Date)
            {
                return (DateTime)reader.Value;
            }

            var text = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
            return string.IsNullOrWhiteSpace(text) ? (DateTime?)null : text.ToDateTime(DateTimeFormat.Date);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, DateTime? value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.ToFormattedDateTime(DateTimeFormat.Date, null));
        }
        #endregion
    }
}

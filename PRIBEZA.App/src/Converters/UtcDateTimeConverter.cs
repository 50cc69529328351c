/*
 * Converts nullable times to and from JSON text in UTC to the millisecond; a null time is written
 * as a JSON null.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Writes a time as UTC in ISO 8601 with milliseconds, such as 2024-06-30T01:02:03.456Z, and
    /// reads such text back as a UTC time.
    /// </summary>
    public class UtcDateTimeConverter : JsonConverter<DateTime?>
    {
        #region Constants
        /// <summary>
        /// The quoted T and Z are literals and fff truncates, so 01:02:03.4567 is written as
        /// 01:02:03.456.
        /// </summary>
        private const string Format = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";
        #endregion

        #region Methods
        /// <inheritdoc />
        public override DateTime? ReadJson(JsonReader reader, Type objectType, DateTime? existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    return null;
                case JsonToken.Date:
                    // The reader may already have parsed the text into a DateTime; ToUniversalTime
                    // treats an Unspecified kind as local time.
                    return ((DateTime)reader.Value).ToUniversalTime();
                default:
                    // Text without an offset is taken as UTC, text with one is shifted to UTC; the
                    // result has Kind Utc, and unparseable text throws.
                    return DateTime.Parse(Convert.ToString(reader.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            }
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, DateTime? value, JsonSerializer serializer)
        {
            // Local and Unspecified values are converted from local time, Utc values stay as they
            // are.
            writer.WriteValue(value?.ToUniversalTime().ToString(Format, CultureInfo.InvariantCulture));
        }
        #endregion
    }
}

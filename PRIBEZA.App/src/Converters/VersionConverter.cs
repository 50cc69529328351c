using System;
using Newtonsoft.Json;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Converters
{
    /// <summary>
    /// Reads a version from its text, such as "10" or "1.2.3", filled out to the parts of its
    /// version type, and writes it back as text.
    /// </summary>
    public class VersionConverter : JsonConverter<Version>
    {
        #region Fields
        private readonly VersionType _versionType;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a converter of default (four part) versions.
        /// </summary>
        public VersionConverter() : this(VersionType.Default)
        {
        }

        /// <summary>
        /// Creates a converter of versions of the given type.
        /// </summary>
        public VersionConverter(VersionType versionType)
        {
            _versionType = versionType;
        }
        #endregion

        #region Methods
        /// <inheritdoc />
        public override Version ReadJson(JsonReader reader, Type objectType, Version existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : VersionUtilities.ParseVersion(Convert.ToString(reader.Value), _versionType);
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, Version value, JsonSerializer serializer)
        {
            writer.WriteValue(value?.ToString());
        }
        #endregion
    }
}

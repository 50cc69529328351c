/*
 * Maps a JSON name-list response onto a record count, a list of client name entries and a trailing
 * object of two codes, with Newtonsoft.Json matching each camelCase key to its property through
 * JsonProperty. Numeric and date fields are nullable, so a key that is absent or null leaves the
 * property null instead of zero or DateTime.MinValue. ClientNames and Next start non-null, so a
 * response that omits them gives an empty list and an empty object rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class GetNameListResponseModel
    {
        [JsonProperty("controlRecordsCount")]
        public int? ControlRecordsCount { get; set; }

        /// <summary>
        /// Starts as an empty list so a response without clientNames yields no entries; when the
        /// key is present, the deserializer adds the array's entries.
        /// </summary>
        [JsonProperty("clientNames")]
        public List<ClientNameModel> ClientNames { get; set; } = new List<ClientNameModel>();

        /// <summary>
        /// Unlike the same member in the lodgment list model, this one starts as an empty
        /// NextModel, so both of its codes read null when the key is missing.
        /// </summary>
        [JsonProperty("next")]
        public NextModel Next { get; set; } = new NextModel();

        // Model
        public class ClientNameModel
        {
            [JsonProperty("clientAccountId")]
            public string ClientAccountId { get; set; }

            [JsonProperty("clientAccountSequenceNumber")]
            public int? ClientAccountSequenceNumber { get; set; }

            [JsonProperty("clientRoleTypeCode")]
            public int? ClientRoleTypeCode { get; set; }

            [JsonProperty("clientNameTypeCode")]
            public int? ClientNameTypeCode { get; set; }

            [JsonProperty("clientNameSequenceNumber")]
            public int? ClientNameSequenceNumber { get; set; }

            [JsonProperty("unstructuredFullName")]
            public string UnstructuredFullName { get; set; }

            [JsonProperty("structuredFamilyName")]
            public string StructuredFamilyName { get; set; }

            [JsonProperty("structuredGivenName")]
            public string StructuredGivenName { get; set; }

            [JsonProperty("structuredOtherGivenName")]
            public string StructuredOtherGivenName { get; set; }

            [JsonProperty("individualTitleTypeCode")]
            public int? IndividualTitleTypeCode { get; set; }

            [JsonProperty("individualNameSuffixTypeCode")]
            public int? IndividualNameSuffixTypeCode { get; set; }

            [JsonProperty("clientNameStartDate")]
            public DateTime? ClientNameStartDate { get; set; }

            [JsonProperty("clientNameEndDate")]
            public DateTime? ClientNameEndDate { get; set; }
        }

        // Model
        public class NextModel
        {
            [JsonProperty("nameTypeCode")]
            public int? NameTypeCode { get; set; }

            [JsonProperty("nameSequenceNumber")]
            public int? NameSequenceNumber { get; set; }
        }
    }
}

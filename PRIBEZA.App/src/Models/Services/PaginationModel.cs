/*
 * Holds a record total, a page size and a start number from JSON, each nullable so an absent key
 * reads as null rather than 0.
 */
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class PaginationModel
    {
        [JsonProperty("recordTotalCount")]
        public int? RecordTotalCount { get; set; }

        [JsonProperty("pageSizeNumber")]
        public int? PageSizeNumber { get; set; }

        [JsonProperty("recordStartNumber")]
        public int? RecordStartNumber { get; set; }
    }
}

/*
 * Maps a JSON prefill summary to a financial year, a result count and a list of name and value
 * text pairs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class IITRPrefillSummaryResponseModel
    {
        /// <summary>
        /// Non-nullable Int32, so a missing key leaves 0 and a JSON null makes Newtonsoft.Json
        /// throw rather than set a value; the same holds for ResultCount.
        /// </summary>
        [JsonProperty("financialYear")]
        public Int32 FinancialYear { get; set; }
        [JsonProperty("resultCount")]
        public Int32 ResultCount { get; set; }
        [JsonProperty("prefillDataList")]
        public List<PrefillDataListViewModel> PrefillDataList { get; set; } = new List<PrefillDataListViewModel>();
        
        // Model
        public class PrefillDataListViewModel
        {
            [JsonProperty("prefillName")]
            public string PrefillName { get; set; }
            [JsonProperty("prefillValueText")]
            public string PrefillValueText { get; set; }
        }
    }
}

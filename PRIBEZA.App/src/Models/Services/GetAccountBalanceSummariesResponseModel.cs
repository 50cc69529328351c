/*
 * Maps a paged JSON response for Newtonsoft.Json. It holds a pagination block with total count,
 * page size and start number, plus a control-record count and a forecast date. It also holds a
 * list of per-account balance entries and a next object that carries only a client account id.
 * Nothing here requests further pages or combines pages.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class GetAccountBalanceSummariesResponseModel
    {
        /// <summary>
        /// Pagination and Next have no initializer, so each is null when its key is absent. All
        /// three pagination counts are int? and may also be null.
        /// </summary>
        [JsonProperty("pagination")]
        public PaginationModel Pagination { get; set; }

        [JsonProperty("controlRecordsCount")]
        public int? ControlRecordsCount { get; set; }

        /// <summary>
        /// This date is a non-nullable DateTime. A missing key leaves DateTime.MinValue, and a JSON
        /// null makes Newtonsoft throw.
        /// </summary>
        [JsonProperty("clientAccountPenaltiesAndInterestForecastDate")]
        public DateTime ClientAccountPenaltiesAndInterestForecastDate { get; set; }

        /// <summary>
        /// Unlike the lists in the other models, this one has no initializer, so it is null rather
        /// than empty when the key is missing and must be null-checked before use.
        /// </summary>
        [JsonProperty("accountBalanceSummaryDetails")]
        public List<AccountBalanceSummaryDetailsModel> AccountBalanceSummaryDetails { get; set; }

        [JsonProperty("next")]
        public NextModel Next { get; set; }

        public class PaginationModel
        {
            [JsonProperty("recordTotalCount")]
            public int? RecordTotalCount { get; set; }

            [JsonProperty("pageSizeNumber")]
            public int? PageSizeNumber { get; set; }

            [JsonProperty("recordStartNumber")]
            public int? RecordStartNumber { get; set; }
        }

        public class AccountBalanceSummaryDetailsModel
        {
            [JsonProperty("clientAccountId")]
            public string ClientAccountId { get; set; }

            [JsonProperty("clientAccountSequenceNumber")]
            public int? ClientAccountSequenceNumber { get; set; }

            [JsonProperty("clientAccountTypeCode")]
            public string ClientAccountTypeCode { get; set; }

            [JsonProperty("clientAccountTypeCategoryCode")]
            public string ClientAccountTypeCategoryCode { get; set; }

            [JsonProperty("unstructuredFullName")]
            public string UnstructuredFullName { get; set; }

            [JsonProperty("accountingTreatmentTypeConcatenateName")]
            public string AccountingTreatmentTypeConcatenateName { get; set; }

            [JsonProperty("clientAccountCurrentBalanceAmount")]
            public decimal? ClientAccountCurrentBalanceAmount { get; set; }

            [JsonProperty("clientAccountDueAndPayableAmount")]
            public decimal? ClientAccountDueAndPayableAmount { get; set; }

            [JsonProperty("accountPeriodTotalInterestAmount")]
            public decimal? AccountPeriodTotalInterestAmount { get; set; }

            /// <summary>
            /// Each summary entry carries its own messageCode and severityCode strings; the
            /// response root has no message fields.
            /// </summary>
            [JsonProperty("messageCode")]
            public string MessageCode { get; set; }

            [JsonProperty("severityCode")]
            public string SeverityCode { get; set; }
        }

        public class NextModel
        {
            [JsonProperty("clientAccountId")]
            public string ClientAccountId { get; set; }
        }
    }
}

/*
 * Maps a JSON progress response to a list of received lodgements, each with form type codes, year,
 * processing status and dates, assessment details, an outcome amount, period dates, and progress
 * status, outcome and reason codes. Newtonsoft.Json binds each property through its JsonProperty
 * name, and most codes are kept as strings. Dates are DateTime? and numbers are nullable, so a
 * missing key gives null rather than a default value, and the outer list starts empty.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class ProgressOfReturn2ResponseModel
    {
        /// <summary>
        /// An absent lodgementsReceived key leaves this empty list, so the result enumerates as
        /// zero entries.
        /// </summary>
        [JsonProperty("lodgementsReceived")]
        public List<LodgementsReceivedViewModel> LodgementsReceived { get; set; } = new List<LodgementsReceivedViewModel>();

        // Model
        public class LodgementsReceivedViewModel
        {
            [JsonProperty("formReceivedDate")]
            public DateTime? FormReceivedDate { get; set; }
            [JsonProperty("fdfFormTypeCode")]
            public string FDFFormTypeCode { get; set; }
            [JsonProperty("fdfFormSubTypeCode")]
            public string FDFFormSubTypeCode { get; set; }
            [JsonProperty("formYear")]
            public int? FormYear { get; set; }
            /// <summary>
            /// A string here, while the payroll summary model reads the same
            /// coreProcessingTransactionStatusCode key as int?.
            /// </summary>
            [JsonProperty("coreProcessingTransactionStatusCode")]
            public string CoreProcessingTransactionStatusCode { get; set; }
            [JsonProperty("coreProcessingTransactionEffectiveDate")]
            public DateTime? CoreProcessingTransactionEffectiveDate { get; set; }
            [JsonProperty("assessmentNumber")]
            public int? AssessmentNumber { get; set; }
            [JsonProperty("assessmentTypeCode")]
            public string AssessmentTypeCode { get; set; }
            [JsonProperty("disbursementMethodCode")]
            public string DisbursementMethodCode { get; set; }
            /// <summary>
            /// Nullable, so a lodgement with no estimated completion date reads as null.
            /// </summary>
            [JsonProperty("formEstimatedCompletionDate")]
            public DateTime? FormEstimatedCompletionDate { get; set; }
            /// <summary>
            /// decimal? keeps the amount exact and distinguishes an absent amount (null) from zero.
            /// </summary>
            [JsonProperty("noticeOutcomeAmount")]
            public decimal? NoticeOutcomeAmount { get; set; }
            [JsonProperty("formProcessedWithinServiceStandardIndicator")]
            public string FormProcessedWithinServiceStandardIndicator { get; set; }
            [JsonProperty("accountPeriodBeginDate")]
            public DateTime? AccountPeriodBeginDate { get; set; }
            [JsonProperty("accountPeriodEndDate")]
            public DateTime? AccountPeriodEndDate { get; set; }
            [JsonProperty("clientAccountID")]
            public string ClientAccountID { get; set; }
            [JsonProperty("progressOfReturnMessageCode")]
            public int? ProgressOfReturnMessageCode { get; set; }
            /// <summary>
            /// long? for transaction identifiers, matching the Int64 types other models use for
            /// transaction ids.
            /// </summary>
            [JsonProperty("formTransactionID")]
            public long? FormTransactionID { get; set; }
            [JsonProperty("channelCategoryCode")]
            public string ChannelCategoryCode { get; set; }
            [JsonProperty("formStatusCode")]
            public string FormStatusCode { get; set; }
            [JsonProperty("returnProgressStatusCode")]
            public string ReturnProgressStatusCode { get; set; }
            [JsonProperty("returnProgressOutcomeCode")]
            public string ReturnProgressOutcomeCode { get; set; }
            [JsonProperty("returnProgressReasonCode")]
            public string ReturnProgressReasonCode { get; set; }
            [JsonProperty("clientRoleTypeCode")]
            public string ClientRoleTypeCode { get; set; }
        }
    }
    
}

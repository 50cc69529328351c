/*
 * Represents a JSON role list summary response: an account's sequence number, type codes and
 * identifier, plus a list of role details. The nested details carry period dates, codes kept as
 * strings, a balance amount and payment references, each bound by its JsonProperty name. Nullable
 * types and the pre-created list make keys missing from the JSON surface as null or an empty list
 * rather than default numbers.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class GetRoleListSummaryResponseModel
    {
        [JsonProperty("clientAccountSequenceNumber")]
        public Int32? ClientAccountSequenceNumber { get; set; }

        [JsonProperty("clientAccountTypeCode")]
        public string ClientAccountTypeCode { get; set; }

        [JsonProperty("clientAccountTypeCategoryCode")]
        public string ClientAccountTypeCategoryCode { get; set; }

        [JsonProperty("clientAccountID")]
        public string ClientAccountID { get; set; }

        /// <summary>
        /// Pre-created, so an absent roleListDetails key gives an empty list instead of null.
        /// </summary>
        [JsonProperty("roleListDetails")]
        public List<RoleListDetailModel> RoleListDetails { get; set; } = new List<RoleListDetailModel>();

        // Model
        public class RoleListDetailModel
        {
            [JsonProperty("clientRolePeriodEffectiveStartDate")]
            public DateTime? ClientRolePeriodEffectiveStartDate { get; set; }
            [JsonProperty("clientRolePeriodEffectiveEndDate")]
            public DateTime? ClientRolePeriodEffectiveEndDate { get; set; }
            [JsonProperty("clientRolePeriodStartDate")]
            public DateTime? ClientRolePeriodStartDate { get; set; }
            [JsonProperty("lodgmentCycleCode")]
            public string LodgmentCycleCode { get; set; }
            [JsonProperty("clientRoleName")]
            public string ClientRoleName { get; set; }
            [JsonProperty("accountingTreatmentTypeConcatenateName")]
            public string AccountingTreatmentTypeConcatenateName { get; set; }
            [JsonProperty("currentBalanceAmount")]
            public decimal? CurrentBalanceAmount { get; set; }
            /// <summary>
            /// Read as decimal? rather than an integer type, so a fractional or very large JSON
            /// number still deserializes.
            /// </summary>
            [JsonProperty("paymentArrangementID")]
            public decimal? PaymentArrangementID { get; set; }
            [JsonProperty("clientRoleTypeCode")]
            public string ClientRoleTypeCode { get; set; }
            [JsonProperty("paymentReferenceNumber")]
            public string PaymentReferenceNumber { get; set; }
            /// <summary>
            /// This indicator and the year-end code below are strings, so code comparing them must
            /// match the exact text the service sends.
            /// </summary>
            [JsonProperty("clientRolePeriodNonReportingRoleIndicator")]
            public string ClientRolePeriodNonReportingRoleIndicator { get; set; }
            [JsonProperty("clientRolePeriodFinancialYearEndCode")]
            public string ClientRolePeriodFinancialYearEndCode { get; set; }
        }
    }
}

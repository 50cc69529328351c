/*
 * Represents a JSON role balance response: account-level codes and an identifier, plus a list of
 * per-role entries with period dates and decimal amounts. Newtonsoft.Json maps each key by its
 * JsonProperty name. Every scalar in the nested entries is a reference type or nullable, so
 * missing keys leave null, and the entry list starts empty when roleBalDetails is absent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class GetRoleListBalanceResponseModel
    {
        [JsonProperty("clientAccountTypeCategoryTypeCode")]
        public string ClientAccountTypeCategoryTypeCode { get; set; }

        [JsonProperty("clientAccountTypeCode")]
        public string ClientAccountTypeCode { get; set; }

        [JsonProperty("clientAccountSequenceNumber")]
        public Int32? ClientAccountSequenceNumber { get; set; }

        [JsonProperty("clientAccountID")]
        public string ClientAccountID { get; set; }

        [JsonProperty("penaltyAndInterestForecastDate")]
        public DateTime? PenaltyAndInterestForecastDate { get; set; }

        /// <summary>
        /// Empty by default, so callers can iterate without a null check when the service omits the
        /// array.
        /// </summary>
        [JsonProperty("roleBalDetails")]
        public List<RoleBalDetailsModel> RoleBalDetails { get; set; } = new List<RoleBalDetailsModel>();

        // Model
        public class RoleBalDetailsModel
        {
            [JsonProperty("clientRolePeriodEffectiveEndDate")]
            public DateTime? ClientRolePeriodEffectiveEndDate { get; set; }
            [JsonProperty("clientRolePeriodEffectiveStartDate")]
            public DateTime? ClientRolePeriodEffectiveStartDate { get; set; }
            [JsonProperty("clientRoleTypeCode")]
            public string ClientRoleTypeCode { get; set; }
            [JsonProperty("clientRolePeriodStartDate")]
            public DateTime? ClientRolePeriodStartDate { get; set; }
            /// <summary>
            /// Typed decimal? here, while the summary model reads the same lodgmentCycleCode key as
            /// a string.
            /// </summary>
            [JsonProperty("lodgmentCycleCode")]
            public decimal? LodgmentCycleCode { get; set; }
            [JsonProperty("clientRoleName")]
            public String ClientRoleName { get; set; }
            [JsonProperty("accountingTreatmentTypeConcatenateName")]
            public String AccountingTreatmentTypeConcatenateName { get; set; }
            /// <summary>
            /// The three amounts are decimal?, so currency values keep exact decimal digits and a
            /// missing amount is null, not 0.
            /// </summary>
            [JsonProperty("currentBalanceAmount")]
            public decimal? CurrentBalanceAmount { get; set; }
            [JsonProperty("dueAndPayableAmount")]
            public decimal? DueAndPayableAmount { get; set; }
            [JsonProperty("totalInterestAmount")]
            public decimal? TotalInterestAmount { get; set; }
        }
    }
}

/*
 * JSON request body with a client identifier type and value, a reason code and an account ID,
 * carrying a list of request rows, each with request type, role type and an account period begin
 * and end date. The constructor starts NlaRequests as an empty list, so rows can be added without
 * a null check.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class UpdateRnnFrnnForNlaRequestModel
    {
        public UpdateRnnFrnnForNlaRequestModel()
        {
            NlaRequests = new List<NlaRequestsModel>();
        }

        [JsonProperty("clientIdentifierTypeCode")]
        public int? ClientIdentifierTypeCode { get; set; }

        [JsonProperty("clientIdentifierValueID")]
        public long? ClientIdentifierValueID { get; set; }

        [JsonProperty("clientLastUpdatedReasonCode")]
        public string ClientLastUpdatedReasonCode { get; set; }

        [JsonProperty("clientAccountId")]
        public string ClientAccountId { get; set; }

        /// <summary>
        /// Set separately; nothing here ties it to NlaRequests.Count.
        /// </summary>
        [JsonProperty("controlRecordsCount")]
        public int? ControlRecordsCount { get; set; }

        [JsonProperty("nlaRequests")]
        public List<NlaRequestsModel> NlaRequests { get; set; }

        public class NlaRequestsModel
        {
            [JsonProperty("nonLodgmentAdviceRequestTypeCode")]
            public string NonLodgmentAdviceRequestTypeCode { get; set; }

            [JsonProperty("clientRoleTypeCode")]
            public string ClientRoleTypeCode { get; set; }

            /// <summary>
            /// Non-nullable dates, so an unset row sends DateTime.MinValue.
            /// </summary>
            [JsonProperty("accountPeriodBeginDate")]
            public DateTime AccountPeriodBeginDate { get; set; }

            [JsonProperty("accountPeriodEndDate")]
            public DateTime AccountPeriodEndDate { get; set; }
        }
    }
}

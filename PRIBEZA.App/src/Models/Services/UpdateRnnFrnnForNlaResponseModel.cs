/*
 * JSON response listing, for a client account ID, one entry per request with request type, role
 * type, period dates, message and severity codes, and a transaction ID. Unlike the request rows,
 * every field in an entry is nullable, so absent values read as null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class UpdateRnnFrnnForNlaResponseModel
    {
        [JsonProperty("clientAccountId")]
        public string ClientAccountId { get; set; }

        /// <summary>
        /// Stays null when the response lacks nonLodgmentAdvices, since no constructor initialises
        /// it.
        /// </summary>
        [JsonProperty("nonLodgmentAdvices")]
        public List<NonLodgmentAdvicesModel> NonLodgmentAdvices { get; set; }

        public class NonLodgmentAdvicesModel
        {
            [JsonProperty("nonLodgmentAdviceRequestTypeCode")]
            public string NonLodgmentAdviceRequestTypeCode { get; set; }

            [JsonProperty("clientRoleTypeCode")]
            public string ClientRoleTypeCode { get; set; }

            [JsonProperty("accountPeriodBeginDate")]
            public DateTime? AccountPeriodBeginDate { get; set; }

            [JsonProperty("accountPeriodEndDate")]
            public DateTime? AccountPeriodEndDate { get; set; }

            [JsonProperty("messageCode")]
            public int? MessageCode { get; set; }

            [JsonProperty("severityCode")]
            public int? SeverityCode { get; set; }

            [JsonProperty("clientRoleTransactionID")]
            public long? ClientRoleTransactionID { get; set; }
        }
    }
}

/*
 * Maps a JSON lodgment list response to a record count, a trailing NextModel of account, role,
 * period and form fields, and a list of lodgment detail records, each bound by its JsonProperty
 * name. Unlike most sibling models, neither Next nor LodgmentListDetails has an initializer, so
 * either is null when its key is absent and callers must check before use. Several detail dates
 * are held as strings, while NextModel types its matching fields as DateTime?.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Services
{
    public class LodgmentListResponseModel
    {
        [JsonProperty("controlRecordsCount")]
        public int? ControlRecordsCount { get; set; }
        [JsonProperty("next")]
        public NextModel Next { get; set; }
        [JsonProperty("lodgmentListDetails")]
        public List<LodgmentListDetailModel> LodgmentListDetails { get; set; }
        public class NextModel
        {
            [JsonProperty("clientAccountId")]
            public string ClientAccountId { get; set; }
            /// <summary>
            /// Typed string here but int? in LodgmentListDetailModel, so copying a detail's account
            /// type code into this object requires a conversion.
            /// </summary>
            [JsonProperty("clientAccountTypeCode")]
            public string ClientAccountTypeCode { get; set; }
            [JsonProperty("roleTypeCode")]
            public int? RoleTypeCode { get; set; }
            [JsonProperty("periodStartDate")]
            public DateTime? PeriodStartDate { get; set; }
            [JsonProperty("periodEndDate")]
            public DateTime? PeriodEndDate { get; set; }
            [JsonProperty("periodSequenceNumber")]
            public int? PeriodSequenceNumber { get; set; }
            /// <summary>
            /// Left as a string, unlike FormReceivedDate below, so its format is whatever text the
            /// deserializer produces from the JSON value.
            /// </summary>
            [JsonProperty("formCreatedDatetime")]
            public string FormCreatedDatetime { get; set; }
            [JsonProperty("formReceivedDate")] 
            public DateTime? FormReceivedDate { get; set; }
            /// <summary>
            /// Int64? so document numbers beyond the Int32 range deserialize.
            /// </summary>
            [JsonProperty("dailyActivityStatementDocumentIdentificationNumber")] 
            public Int64? DailyActivityStatementDocumentIdentificationNumber { get; set; }
        }

        public class LodgmentListDetailModel
        {
            //Model Attributes
            [JsonProperty("lodgmentStatusCode")]
            public int? LodgmentStatusCode { get; set; }
            /// <summary>
            /// These date-like fields are strings, so no date type is enforced; code that sorts or
            /// compares them by date must parse them first.
            /// </summary>
            [JsonProperty("accountPeriodBeginDate")]
            public string AccountPeriodBeginDate { get; set; }
            [JsonProperty("accountPeriodEndDate")]
            public string AccountPeriodEndDate { get; set; }
            [JsonProperty("accountPeriodCurrentLodgmentDueDate")]
            public string AccountPeriodCurrentLodgmentDueDate { get; set; }
            [JsonProperty("accountPeriodCurrentPaymentDueDate")]
            public string AccountPeriodCurrentPaymentDueDate { get; set; }
            [JsonProperty("accountPeriodComplianceDueDate")]
            public string AccountPeriodComplianceDueDate { get; set; }
            [JsonProperty("clientAccountId")]
            public string ClientAccountId { get; set; }
            [JsonProperty("clientAccountSequenceNumber")]
            public int? ClientAccountSequenceNumber { get; set; }
            [JsonProperty("clientAccountTypeCode")]
            public int? ClientAccountTypeCode { get; set; }
            [JsonProperty("roleTypeCode")]
            public int? RoleTypeCode { get; set; }
            /// <summary>
            /// FormTransactionId and TransactionReceiptQuotedNumber are Int64? to hold identifiers
            /// past the Int32 range.
            /// </summary>
            [JsonProperty("formTransactionId")]
            public Int64? FormTransactionId { get; set; }
            /// <summary>
            /// A string here while NextModel.FormReceivedDate is DateTime?, so the two need
            /// converting before they can be compared.
            /// </summary>
            [JsonProperty("formReceivedDate")]
            public string FormReceivedDate { get; set; }
            [JsonProperty("formTypeCode")]
            public int? FormTypeCode { get; set; }
            [JsonProperty("fdfFormId")]
            public int? FdfFormId { get; set; }
            [JsonProperty("formYear")]
            public int? FormYear { get; set; }
            [JsonProperty("formLastUpdatedSourceCode")]
            public int? FormLastUpdatedSourceCode { get; set; }
            [JsonProperty("formStatusCode")]
            public int? FormStatusCode { get; set; }
            [JsonProperty("transactionReceiptQuotedNumber")]
            public Int64? TransactionReceiptQuotedNumber { get; set; }
            [JsonProperty("periodSequenceNumber")]
            public int? PeriodSequenceNumber { get; set; }
            [JsonProperty("transactionTypeCode")]
            public int? TransactionTypeCode { get; set; }
            [JsonProperty("dailyActivityStatementReturnCategoryCode")]
            public string DailyActivityStatementReturnCategoryCode { get; set; }
            [JsonProperty("formTypeDecode")]
            public string FormTypeDecode { get; set; }
            /// <summary>
            /// decimal? keeps the amount's decimal digits exact; null means the key was absent or
            /// null, not a zero amount.
            /// </summary>
            [JsonProperty("financialTransactionDetailTotalLiabilityEffectAmount")]
            public decimal? FinancialTransactionDetailTotalLiabilityEffectAmount { get; set; }
        }
    }
}

/*
 * Describes a JSON response holding a list of payroll summary records, each with identifiers,
 * dates, a status code, a name and a nested list of form line items. Newtonsoft.Json binds each
 * key through its JsonProperty name, so the C# property name may differ from the key, as with
 * fdfFieldOccurenceNumber. Lists start empty, so a record or response without the array key still
 * enumerates without a null check, and nullable scalars stay null when their key is missing.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class GetPaySumRecListResponseModel
    {
        /// <summary>
        /// Starts as an empty list, so a response without payrollSummaryRecords yields zero records
        /// rather than null.
        /// </summary>
        [JsonProperty("payrollSummaryRecords")]
        public List<PayrollSummaryRecordModel> PayrollSummaryRecords { get; set; } = new List<PayrollSummaryRecordModel>();

        // Model
        public class PayrollSummaryRecordModel
        {
            [JsonProperty("accountPeriodAccountingYear")]
            public int? AccountPeriodAccountingYear { get; set; }

            [JsonProperty("payerPayeeRelationshipPayeePayrollIdentifier")]
            public string PayerPayeeRelationshipPayeePayrollIdentifier { get; set; }

            [JsonProperty("clientAccountID")]
            // The Contracts team shall return as "AccountId" however due to backend constraints, Int64 is required for this value
            public long? ClientAccountID { get; set; }

            [JsonProperty("businessManagementSoftwareIdentifier")]
            public string BusinessManagementSoftwareIdentifier { get; set; }

            /// <summary>
            /// Kept as long? like ClientAccountID, so identifiers past the Int32 range still
            /// deserialize.
            /// </summary>
            [JsonProperty("coreProcessingTransactionID")]
            public long? CoreProcessingTransactionID { get; set; }

            [JsonProperty("coreProcessingTransactionEffectiveDate")]
            public DateTime? CoreProcessingTransactionEffectiveDate { get; set; }

            [JsonProperty("coreProcessingTransactionStatusCode")]
            public int? CoreProcessingTransactionStatusCode { get; set; }

            [JsonProperty("unstructuredFullName")]
            public string UnstructuredFullName { get; set; }

            [JsonProperty("paymentStartDate")]
            public DateTime? PaymentStartDate { get; set; }

            [JsonProperty("paymentEndDate")]
            public DateTime? PaymentEndDate { get; set; }

            /// <summary>
            /// Each record owns its own list; an absent formLineItems key leaves it empty.
            /// </summary>
            [JsonProperty("formLineItems")]
            public List<FormLineItemModel> FormLineItems { get; set; } = new List<FormLineItemModel>();
            // Model
            public class FormLineItemModel
            {
                [JsonProperty("formLineItemFieldLengthNumber")]
                public int? FormLineItemFieldLengthNumber { get; set; }

                [JsonProperty("fdfFieldOccurenceNumber")]
                public int? FDFFieldOccurenceNumber { get; set; }

                [JsonProperty("formLineItemFieldID")]
                public int? FormLineItemFieldID { get; set; }

                [JsonProperty("formLineItemSectionID")]
                public int? FormLineItemSectionID { get; set; }

                /// <summary>
                /// Held as raw text; any numeric or date meaning of a line item value is left to
                /// the code that reads it.
                /// </summary>
                [JsonProperty("formLineItemValueText")]
                public string FormLineItemValueText { get; set; }

                [JsonProperty("specialIndicator")]
                public int? SpecialIndicator { get; set; }
            }
        }
    }
}

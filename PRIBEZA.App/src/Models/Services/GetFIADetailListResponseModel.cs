/*
 * Holds the JSON reply listing a client's financial institution accounts, one
 * FinancialInstitutionAccountModel per entry, mapped by Newtonsoft.Json through JsonProperty keys.
 * Each entry carries the branch and account numbers and the account name, plus dates, status,
 * usage and update-tracking fields.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetFIADetailListResponseModel
	{
		/// <summary>
		/// The empty list keeps FinancialInstitutionAccount non-null when the reply omits that key.
		/// </summary>
		public GetFIADetailListResponseModel()
		{
			FinancialInstitutionAccount = new List<FinancialInstitutionAccountModel>();
		}

		[JsonProperty("financialInstitutionAccount")]
		public List<FinancialInstitutionAccountModel> FinancialInstitutionAccount { get; set; }

		public class FinancialInstitutionAccountModel
		{
			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

			[JsonProperty("clientAccountTypeCode")]
			public string ClientAccountTypeCode { get; set; }

			/// <summary>
			/// The sequence number and FormTransactionID are strings in this class, unlike the
			/// numeric forms used for similar keys in other models.
			/// </summary>
			[JsonProperty("financialInstitutionAccountSequenceNumber")]
			public string FinancialInstitutionAccountSequenceNumber { get; set; }

			/// <summary>
			/// The branch and account numbers are strings, so leading zeros are kept and no numeric
			/// range can overflow.
			/// </summary>
			[JsonProperty("bankStateBranchNumber")]
			public string BankStateBranchNumber { get; set; }

			[JsonProperty("financialInstitutionAccountName")]
			public string FinancialInstitutionAccountName { get; set; }

			[JsonProperty("financialInstitutionAccountNumber")]
			public string FinancialInstitutionAccountNumber { get; set; }

			[JsonProperty("startDate")]
			public DateTime? StartDate { get; set; }

			[JsonProperty("endDate")]
			public DateTime? EndDate { get; set; }

			[JsonProperty("statusCode")]
			public string StatusCode { get; set; }

			[JsonProperty("usageTypeCode")]
			public string UsageTypeCode { get; set; }

			[JsonProperty("reliabilityCode")]
			public string ReliabilityCode { get; set; }

			/// <summary>
			/// The C# name differs in case from the key ddAuthIndicator, and the JsonProperty
			/// attribute keeps them bound. Its value stays the raw indicator string.
			/// </summary>
			[JsonProperty("ddAuthIndicator")]
			public string DDAuthIndicator { get; set; }

			[JsonProperty("thirdPartyAccountHolderIndicator")]
			public string ThirdPartyAccountHolderIndicator { get; set; }

			[JsonProperty("formTransactionID")]
			public string FormTransactionID { get; set; }

			[JsonProperty("lastUpdatedReasonCode")]
			public string LastUpdatedReasonCode { get; set; }

			[JsonProperty("lastUpdatedSourceCode")]
			public string LastUpdatedSourceCode { get; set; }

			[JsonProperty("lastUpdatedByID")]
			public string LastUpdatedByID { get; set; }

			/// <summary>
			/// The last-updated date and time are separate DateTime? values. A caller wanting one
			/// timestamp has to combine them.
			/// </summary>
			[JsonProperty("lastUpdatedDate")]
			public DateTime? LastUpdatedDate { get; set; }

			[JsonProperty("clientRoleTypeCode")]
			public string ClientRoleTypeCode { get; set; }

			[JsonProperty("lastUpdatedTime")]
			public DateTime? LastUpdatedTime { get; set; }

			[JsonProperty("financialInstitutionName")]
			public string FinancialInstitutionName { get; set; }

			[JsonProperty("individualRefundProcessedIndicator")]
			public string IndividualRefundProcessedIndicator { get; set; }

			[JsonProperty("clientFinancialInstitutionAccountUpdatableIndicator")]
			public string ClientFinancialInstitutionAccountUpdatableIndicator { get; set; }
		}
	}
}

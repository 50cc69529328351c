/*
 * Holds the JSON body of a paged account balance summary reply for Newtonsoft.Json to deserialize
 * into. The top level carries a record count, a PaginationModel, a forecast date and a list of
 * per-account rows. Each JsonProperty attribute binds a camelCase JSON key to its property, so a
 * property can be renamed freely but changing a key string breaks the mapping.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetAccountListBalanceSummaryResponseModel
	{
		/// <summary>
		/// Creating the list and pagination object up front keeps both non-null when a reply leaves
		/// those keys out, so callers can iterate without a null check.
		/// </summary>
		public GetAccountListBalanceSummaryResponseModel()
		{
			AccountBalanceSummaryDetails = new List<AccountBalanceSummaryDetailsModel>();

			Pagination = new PaginationModel();
		}

		[JsonProperty("controlRecordsCount")]
		public int? ControlRecordsCount { get; set; }

		[JsonProperty("pagination")]
		public PaginationModel Pagination { get; set; }

		[JsonProperty("clientAccountPenaltiesAndInterestForecastDate")]
		public DateTime? ClientAccountPenaltiesAndInterestForecastDate { get; set; }

		[JsonProperty("accountBalanceSummaryDetails")]
		public List<AccountBalanceSummaryDetailsModel> AccountBalanceSummaryDetails { get; set; }

		public class AccountBalanceSummaryDetailsModel
		{
			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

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

			/// <summary>
			/// The decimal amounts keep base-10 money values exact, and null here means the key was
			/// absent or null rather than zero.
			/// </summary>
			[JsonProperty("clientAccountCurrentBalanceAmount")]
			public decimal? ClientAccountCurrentBalanceAmount { get; set; }

			[JsonProperty("clientAccountDueAndPayableAmount")]
			public decimal? ClientAccountDueAndPayableAmount { get; set; }

			[JsonProperty("accountPeriodTotalInterestAmount")]
			public decimal? AccountPeriodTotalInterestAmount { get; set; }

			[JsonProperty("australianBusinessRegisterAccountExistIndicator")]
			public string AustralianBusinessRegisterAccountExistIndicator { get; set; }

			[JsonProperty("australianAndNewZealandStandardIndustrialClassificationCode")]
			public int? AustralianAndNewZealandStandardIndustrialClassificationCode { get; set; }
		}
	}
}

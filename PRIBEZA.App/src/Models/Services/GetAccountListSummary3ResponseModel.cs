/*
 * Holds the JSON body of a paged account summary reply for Newtonsoft.Json. It has a record count,
 * a PaginationModel and a list of AccountSummaryDetailModel rows, each bound to camelCase keys
 * through JsonProperty. The rows share several keys with the balance summary model and add public
 * ID, payment arrangement and payment reference fields.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetAccountListSummary3ResponseModel
	{
		/// <summary>
		/// An empty pagination object and list are set here so both stay non-null when the reply
		/// omits those keys.
		/// </summary>
		public GetAccountListSummary3ResponseModel()
		{
			Pagination = new PaginationModel();

			AccountSummaryDetails = new List<AccountSummaryDetailModel>();
		}

		[JsonProperty("controlRecordsCount")]
		public Int32? ControlRecordsCount { get; set; }

		[JsonProperty("pagination")]
		public PaginationModel Pagination { get; set; }

		[JsonProperty("accountSummaryDetails")]
		public List<AccountSummaryDetailModel> AccountSummaryDetails { get; set; }

		public class AccountSummaryDetailModel
		{
			[JsonProperty("accountingTreatmentTypeConcatenateName")]
			public string AccountingTreatmentTypeConcatenateName { get; set; }

			[JsonProperty("clientAccountCurrentBalanceAmount")]
			public decimal? ClientAccountCurrentBalanceAmount { get; set; }

			[JsonProperty("clientAccountSequenceNumber")]
			public Int32? ClientAccountSequenceNumber { get; set; }

			[JsonProperty("clientAccountPublicIDTypeCode")]
			public Int32? ClientAccountPublicIDTypeCode { get; set; }

			[JsonProperty("clientAccountPublicID")]
			public string ClientAccountPublicID { get; set; }

			/// <summary>
			/// Int64? accepts integers beyond the Int32 range, which would make the Int32? fields
			/// in this class fail to deserialize.
			/// </summary>
			[JsonProperty("paymentArrangementID")]
			public Int64? PaymentArrangementID { get; set; }

			[JsonProperty("unstructuredFullName")]
			public string UnstructuredFullName { get; set; }

			[JsonProperty("clientAccountTypeCode")]
			public string ClientAccountTypeCode { get; set; }

			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

			[JsonProperty("clientAccountTypeCategoryCode")]
			public string ClientAccountTypeCategoryCode { get; set; }

			[JsonProperty("australianBusinessRegisterAccountExistIndicator")]
			public string AustralianBusinessRegisterAccountExistIndicator { get; set; }

			[JsonProperty("australianAndNewZealandStandardIndustrialClassificationCode")]
			public Int32? AustralianAndNewZealandStandardIndustrialClassificationCode { get; set; }
			
			/// <summary>
			/// The payment reference is kept as a string, so any leading zeros or letters survive
			/// as sent.
			/// </summary>
			[JsonProperty("paymentReferenceNumber")]
			public string PaymentReferenceNumber { get; set; }
		}
	}
}

/*
 * Holds the JSON reply listing links between a client account and other entities, one
 * ClientLinkModel per entry, for Newtonsoft.Json to fill by JsonProperty keys. Each link names
 * both sides by account ID, type code and sequence number, with link dates, status and an optional
 * tax agent registration number.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetClientLinkListResponseModel
	{
		/// <summary>
		/// Starting with an empty list keeps ClientLinks non-null when the reply leaves that key
		/// out.
		/// </summary>
		public GetClientLinkListResponseModel()
		{
			ClientLinks = new List<ClientLinkModel>();
		}

		[JsonProperty("clientLinks")]
		public List<ClientLinkModel> ClientLinks { get; set; }

		public class ClientLinkModel
		{
			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

			/// <summary>
			/// Unlike the other models in this namespace, the sequence numbers here are strings.
			/// Joining on them with the Int32? fields elsewhere needs a conversion.
			/// </summary>
			[JsonProperty("clientAccountSequenceNumber")]
			public string ClientAccountSequenceNumber { get; set; }

			[JsonProperty("clientAccountTypeCode")]
			public string ClientAccountTypeCode { get; set; }

			[JsonProperty("linkedEntityAccountID")]
			public string LinkedEntityAccountID { get; set; }

			[JsonProperty("unstructuredFullName")]
			public string UnstructuredFullName { get; set; }

			[JsonProperty("clientIdentifierTypeCode")]
			public string ClientIdentifierTypeCode { get; set; }

			/// <summary>
			/// The identifier value is a string here but an Int64? in
			/// GetClntDtlsOrch2ResponseModel.ClientIdentifierModel. Code matching the two must
			/// convert one side.
			/// </summary>
			[JsonProperty("clientIdentifierValueID")]
			public string ClientIdentifierValueID { get; set; }

			[JsonProperty("clientLinkTypeCode")]
			public string ClientLinkTypeCode { get; set; }

			[JsonProperty("clientLinkStartDate")]
			public DateTime? ClientLinkStartDate { get; set; }

			[JsonProperty("clientLinkEndDate")]
			public DateTime? ClientLinkEndDate { get; set; }

			[JsonProperty("clientLinkStatusCode")]
			public string ClientLinkStatusCode { get; set; }

			[JsonProperty("linkedEntityAccountTypeCode")]
			public string LinkedEntityAccountTypeCode { get; set; }

			[JsonProperty("linkedEntityAccountSequenceNumber")]
			public string LinkedEntityAccountSequenceNumber { get; set; }

			[JsonProperty("linkedEntityRoleTypeCode")]
			public string LinkedEntityRoleTypeCode { get; set; }

			[JsonProperty("clientFormTransactionID")]
			public Int64? ClientFormTransactionID { get; set; }

			[JsonProperty("clientRoleTypeCode")]
			public string ClientRoleTypeCode { get; set; }

			/// <summary>
			/// The Int64? registration number and transaction ID hold integers beyond the Int32
			/// range; null means the key was absent.
			/// </summary>
			[JsonProperty("taxAgentRegistrationNumber")]
			public Int64? TaxAgentRegistrationNumber { get; set; }

			[JsonProperty("organisationFullName")]
			public string OrganisationFullName { get; set; }
		}
	}
}

/*
 * Holds the JSON reply describing a single client, filled by Newtonsoft.Json through JsonProperty
 * keys. The top level carries personal details such as birth date parts, residency, death and sex
 * fields. Four lists hold identifiers, related companies, free-form additional items and names,
 * each typed by its nested class.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetClntDtlsOrch2ResponseModel
	{
		/// <summary>
		/// All four lists are created empty, so any of them left out of the reply still reads as an
		/// empty list rather than null.
		/// </summary>
		public GetClntDtlsOrch2ResponseModel()
		{
			Names = new List<NameModel>();

			RelatedCompanies = new List<RelatedCompanyModel>();

			ClientIdentifiers = new List<ClientIdentifierModel>();

			ClientAdditionalDetails = new List<ClientAdditionalDetailModel>();
		}

		[JsonProperty("clientTypeCode")]
		public string ClientTypeCode { get; set; }

		/// <summary>
		/// The birth date comes as three nullable ints instead of one DateTime, so a partial date
		/// such as a year with no day or month can still be held.
		/// </summary>
		[JsonProperty("individualBirthDayNumber")]
		public Int32? IndividualBirthDayNumber { get; set; }

		[JsonProperty("individualBirthMonthNumber")]
		public Int32? IndividualBirthMonthNumber { get; set; }

		[JsonProperty("individualBirthYear")]
		public Int32? IndividualBirthYear { get; set; }

		[JsonProperty("clientResidentIndicator")]
		public string ClientResidentIndicator { get; set; }

		[JsonProperty("individualDeathVerificationSourceCode")]
		public string IndividualDeathVerificationSourceCode { get; set; }

		[JsonProperty("individualDeceasedIndicator")]
		public string IndividualDeceasedIndicator { get; set; }

		/// <summary>
		/// Null means no death date was supplied, which is separate from the string
		/// IndividualDeceasedIndicator.
		/// </summary>
		[JsonProperty("individualDeathDate")]
		public DateTime? IndividualDeathDate { get; set; }

		[JsonProperty("sexCode")]
		public string SexCode { get; set; }

		[JsonProperty("identityProofingLevelCode")]
		public string IdentityProofingLevelCode { get; set; }

		[JsonProperty("clientIdentifiers")]
		public List<ClientIdentifierModel> ClientIdentifiers { get; set; }

		[JsonProperty("relatedCompanies")]
		public List<RelatedCompanyModel> RelatedCompanies { get; set; }

		[JsonProperty("clientAdditionalDetails")]
		public List<ClientAdditionalDetailModel> ClientAdditionalDetails { get; set; }

		[JsonProperty("names")]
		public List<NameModel> Names { get; set; }

		public class ClientIdentifierModel
		{
			[JsonProperty("clientIdentifierTypeCode")]
			public string ClientIdentifierTypeCode { get; set; }

			[JsonProperty("clientIdentifierStartDate")]
			public DateTime? ClientIdentifierStartDate { get; set; }

			[JsonProperty("clientIdentifierEndDate")]
			public DateTime? ClientIdentifierEndDate { get; set; }

			/// <summary>
			/// The identifier value is an Int64? here, while the link model holds the same key as a
			/// string.
			/// </summary>
			[JsonProperty("clientIdentifierValueID")]
			public Int64? ClientIdentifierValueID { get; set; }
		}

		public class RelatedCompanyModel
		{
			[JsonProperty("linkedClientIdentifierValueID")]
			public Int64? LinkedClientIdentifierValueID { get; set; }

			[JsonProperty("linkedClientIdentifierTypeCode")]
			public string LinkedClientIdentifierTypeCode { get; set; }

			[JsonProperty("relationshipTypeCode")]
			public string RelationshipTypeCode { get; set; }
		}

		/// <summary>
		/// Holds generic key and value pairs. Where one key repeats, ItemOccurence tells the
		/// occurrences apart, and the value is always left as raw text.
		/// </summary>
		public class ClientAdditionalDetailModel
		{
			[JsonProperty("itemKey")]
			public string ItemKey { get; set; }

			[JsonProperty("itemOccurence")]
			public Int32? ItemOccurence { get; set; }

			[JsonProperty("itemValue")]
			public string ItemValue { get; set; }
		}

		public class NameModel
		{
			[JsonProperty("unstructuredFullName")]
			public string UnstructuredFullName { get; set; }

			[JsonProperty("clientNameTypeCode")]
			public string ClientNameTypeCode { get; set; }
		}
	}
}

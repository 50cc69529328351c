/*
 * Holds the JSON reply listing a client's address and contact records, one ClientAddressModel per
 * entry, for Newtonsoft.Json to fill. Each entry mixes postal address lines, email, telephone,
 * preferences and update-tracking fields. The keys are matched through JsonProperty, so the C#
 * names can differ from the wire names, as with GeographicAddrDeliveryPointID.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetAddrDtlsList2ResponseModel
	{
		/// <summary>
		/// Starting with an empty list means a reply without the clientAddresses key still gives
		/// callers a list to loop over.
		/// </summary>
		public GetAddrDtlsList2ResponseModel()
		{
			ClientAddresses = new List<ClientAddressModel>();
		}

		[JsonProperty("clientAddresses")]
		public List<ClientAddressModel> ClientAddresses { get; set; }

		public class ClientAddressModel
		{
			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

			/// <summary>
			/// The sequence numbers are nullable ints, so a missing value reads as null and cannot
			/// be confused with zero.
			/// </summary>
			[JsonProperty("clientAccountSequenceNumber")]
			public Int32? ClientAccountSequenceNumber { get; set; }

			[JsonProperty("clientAccountTypeCode")]
			public string ClientAccountTypeCode { get; set; }

			[JsonProperty("clientRoleTypeCode")]
			public string ClientRoleTypeCode { get; set; }

			[JsonProperty("addressCategoryCode")]
			public string AddressCategoryCode { get; set; }

			[JsonProperty("addressTypeCode")]
			public string AddressTypeCode { get; set; }

			[JsonProperty("clientAddressSequenceNumber")]
			public Int32? ClientAddressSequenceNumber { get; set; }

			/// <summary>
			/// The start and end dates are separate nullable DateTimes, so an open-ended record can
			/// carry a null end date while its start date is still set.
			/// </summary>
			[JsonProperty("clientAddressStartDate")]
			public DateTime? ClientAddressStartDate { get; set; }

			[JsonProperty("clientAddressEndDate")]
			public DateTime? ClientAddressEndDate { get; set; }

			[JsonProperty("clientAddressStatusCode")]
			public string ClientAddressStatusCode { get; set; }

			[JsonProperty("clientAddressContactName")]
			public string ClientAddressContactName { get; set; }

			[JsonProperty("semiStructuredGeographicAddressLine1")]
			public string SemiStructuredGeographicAddressLine1 { get; set; }

			[JsonProperty("semiStructuredGeographicAddressLine2")]
			public string SemiStructuredGeographicAddressLine2 { get; set; }

			[JsonProperty("structuredGeographicAddressLocalityName")]
			public string StructuredGeographicAddressLocalityName { get; set; }

			[JsonProperty("structuredGeographicAddressStateCode")]
			public string StructuredGeographicAddressStateCode { get; set; }

			[JsonProperty("countryCode")]
			public string CountryCode { get; set; }

			/// <summary>
			/// The postcode is a string rather than a number, so leading zeros are kept exactly as
			/// the reply sent them.
			/// </summary>
			[JsonProperty("structuredGeographicAddressPostcode")]
			public string StructuredGeographicAddressPostcode { get; set; }

			[JsonProperty("countryName")]
			public string CountryName { get; set; }

			[JsonProperty("geographicAddrDeliveryPointID")]
			public string GeographicAddrDeliveryPointID { get; set; }

			[JsonProperty("initialValidationDate")]
			public DateTime? InitialValidationDate { get; set; }

			[JsonProperty("validationSourceCode")]
			public string ValidationSourceCode { get; set; }

			[JsonProperty("internetEmailAddress")]
			public string InternetEmailAddress { get; set; }

			[JsonProperty("emailValidIndicator")]
			public string EmailValidIndicator { get; set; }

			[JsonProperty("emailValidReasonCode")]
			public string EmailValidReasonCode { get; set; }

			/// <summary>
			/// The telephone parts are stored as strings, so leading zeros and any formatting
			/// characters survive deserialization.
			/// </summary>
			[JsonProperty("telephoneCountryCode")]
			public string TelephoneCountryCode { get; set; }

			[JsonProperty("telephoneAreaCode")]
			public string TelephoneAreaCode { get; set; }

			[JsonProperty("telephoneNumber")]
			public string TelephoneNumber { get; set; }

			[JsonProperty("preferredContactTimeTypeCode")]
			public string PreferredContactTimeTypeCode { get; set; }

			[JsonProperty("preferredLanguageCode")]
			public string PreferredLanguageCode { get; set; }

			[JsonProperty("clientAddressSendFileAccessibleFormatCode")]
			public string ClientAddressSendFileAccessibleFormatCode { get; set; }

			[JsonProperty("clientAddressContactPositionHeldText")]
			public string ClientAddressContactPositionHeldText { get; set; }

			[JsonProperty("clientAddressReturnUnclaimedStatusCode")]
			public string ClientAddressReturnUnclaimedStatusCode { get; set; }

			/// <summary>
			/// The Int64? transaction and contact IDs accept values too large for the Int32? fields
			/// used elsewhere in this class.
			/// </summary>
			[JsonProperty("clientAddressTransactionID")]
			public Int64? ClientAddressTransactionID { get; set; }

			[JsonProperty("clientAddressLastUpdatedReasonCode")]
			public string ClientAddressLastUpdatedReasonCode { get; set; }

			[JsonProperty("clientContactID")]
			public Int64? ClientContactID { get; set; }

			/// <summary>
			/// The last-updated date and time arrive as two separate DateTime? keys. Any code that
			/// needs one moment must combine them itself.
			/// </summary>
			[JsonProperty("clientAddressLastUpdatedDate")]
			public DateTime? ClientAddressLastUpdatedDate { get; set; }

			[JsonProperty("clientAddressLastUpdatedTime")]
			public DateTime? ClientAddressLastUpdatedTime { get; set; }

			/// <summary>
			/// Indicator fields are kept as the raw string from the reply, not as a bool, so
			/// callers compare against the exact text.
			/// </summary>
			[JsonProperty("clientAddressUpdatableIndicator")]
			public string ClientAddressUpdatableIndicator { get; set; }
		}
	}
}

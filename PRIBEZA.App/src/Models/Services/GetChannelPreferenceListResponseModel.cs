/*
 * Holds the JSON reply listing a client's communication channel preferences, one
 * ChannelPreferenceModel per entry, mapped by Newtonsoft.Json through JsonProperty keys. Each
 * entry ties an account and role to a channel, with effective dates, a status and the details of
 * any delegate.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
	public class GetChannelPreferenceListResponseModel
	{
		/// <summary>
		/// The empty list keeps ChannelPreferences non-null when the reply omits the
		/// channelPreferences key.
		/// </summary>
		public GetChannelPreferenceListResponseModel()
		{
			ChannelPreferences = new List<ChannelPreferenceModel>();
		}

		[JsonProperty("channelPreferences")]
		public List<ChannelPreferenceModel> ChannelPreferences { get; set; }

		public class ChannelPreferenceModel
		{
			[JsonProperty("clientAccountID")]
			public string ClientAccountID { get; set; }

			/// <summary>
			/// Some codes in this class are Int32? and others are strings, so a key sent with the
			/// other JSON type may fail to convert or arrive as unexpected text.
			/// </summary>
			[JsonProperty("roleTypeCode")]
			public Int32? RoleTypeCode { get; set; }

			[JsonProperty("clientAccountSequenceNumber")]
			public Int32? ClientAccountSequenceNumber { get; set; }

			[JsonProperty("communicationTypeCode")]
			public string CommunicationTypeCode { get; set; }

			[JsonProperty("channelTypeCode")]
			public Int32? ChannelTypeCode { get; set; }

			[JsonProperty("preferenceSequenceNumber")]
			public Int32? PreferenceSequenceNumber { get; set; }

			/// <summary>
			/// The effective start and end dates are nullable, so a preference with no end date
			/// deserializes with a null end date.
			/// </summary>
			[JsonProperty("preferenceEffectiveStartDate")]
			public DateTime? PreferenceEffectiveStartDate { get; set; }

			[JsonProperty("preferenceEffectiveEndDate")]
			public DateTime? PreferenceEffectiveEndDate { get; set; }

			[JsonProperty("preferenceStatusCode")]
			public string PreferenceStatusCode { get; set; }

			[JsonProperty("clientAccountTypeCode")]
			public string ClientAccountTypeCode { get; set; }

			[JsonProperty("clientPreferenceTypeCode")]
			public Int32? ClientPreferenceTypeCode { get; set; }

			[JsonProperty("delegateExternalID")]
			public string DelegateExternalID { get; set; }

			[JsonProperty("delegateExternalIdentifierTypeCode")]
			public Int32? DelegateExternalIdentifierTypeCode { get; set; }

			[JsonProperty("channelPreferenceLastUpdatedByTime")]
			public DateTime? ChannelPreferenceLastUpdatedByTime { get; set; }

			/// <summary>
			/// The delegate codes are strings here, while ClientPreferenceTypeCode is an Int32?.
			/// Comparisons between them need an explicit conversion.
			/// </summary>
			[JsonProperty("delegateClientPreferenceTypeCode")]
			public string DelegateClientPreferenceTypeCode { get; set; }

			[JsonProperty("clientAccountLinkExistIndicator")]
			public string ClientAccountLinkExistIndicator { get; set; }

			[JsonProperty("delegateClientRoleTypeCode")]
			public string DelegateClientRoleTypeCode { get; set; }

			[JsonProperty("delegateClientAccountID")]
			public string DelegateClientAccountID { get; set; }
		}
	}
}

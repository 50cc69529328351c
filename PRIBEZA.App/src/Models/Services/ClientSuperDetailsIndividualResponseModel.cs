/*
 * Maps a JSON superannuation response for Newtonsoft.Json. It has a few top-level totals, then
 * four lists: fund accounts, per-receipt amounts, cap-exceeded forms and balance sub-amount
 * records. All four lists start empty, so a missing key leaves an empty list rather than null.
 * Many members that read as dates, flags or amounts are typed as string and keep their text
 * unparsed, while others of the same kind are DateTime?, decimal? or int?. The nested types hold
 * no references to each other; the only links are repeated keys such as receiptNumber or the fund
 * name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    public class ClientSuperDetailsIndividualResponseModel
    {
        /// <summary>
        /// These two top-level members are strings even though one reads as a flag and the other as
        /// an amount, so no boolean or numeric conversion happens on read and callers must parse
        /// them.
        /// </summary>
        [JsonProperty("superannuationMembershipFormerTemporaryResidentIndicator")]
        public string SuperannuationMembershipFormerTemporaryResidentIndicator { get; set; }

        [JsonProperty("nonConcessionalContributionLifetimeBalanceAmount")]
        public string NonConcessionalContributionLifetimeBalanceAmount { get; set; }

        /// <summary>
        /// The five totals (accumulated, accumulation phase, retirement phase, rollover and
        /// structured settlement) are decimal?, so an absent or null key reads as null, distinct
        /// from 0.
        /// </summary>
        [JsonProperty("superannuationIndividualAccumulatedTotalAmount")]
        public decimal? SuperannuationIndividualAccumulatedTotalAmount { get; set; }

        [JsonProperty("superannuationIndividualAccumulationPhaseTotalAmount")]
        public decimal? SuperannuationIndividualAccumulationPhaseTotalAmount { get; set; }

        [JsonProperty("superannuationIndividualRetirementPhaseTotalAmount")]
        public decimal? SuperannuationIndividualRetirementPhaseTotalAmount { get; set; }

        [JsonProperty("superannuationIndividualRolloverAmount")]
        public decimal? SuperannuationIndividualRolloverAmount { get; set; }

        [JsonProperty("superannuationIndividualStructuredSettlementPersonalInjuryAmount")]
        public decimal? SuperannuationIndividualStructuredSettlementPersonalInjuryAmount { get; set; }

        /// <summary>
        /// The missing space before the initializer is only layout; like the other three lists,
        /// this one starts empty.
        /// </summary>
        [JsonProperty("superFundsDetails")]
        public List<SuperFundsDetailModel> SuperFundsDetails { get; set; }= new List<SuperFundsDetailModel>();

        [JsonProperty("superAmountsDetails")]
        public List<SuperAmountsDetailModel> SuperAmountsDetails { get; set; } = new List<SuperAmountsDetailModel>();

        [JsonProperty("capExceededFormDetails")]
        public List<CapExceededFormDetailModel> CapExceededFormDetails { get; set; } = new List<CapExceededFormDetailModel>();

        [JsonProperty("tsbRecords")]
        public List<TSBRecordModel> TSBRecords { get; set; } = new List<TSBRecordModel>();

        /// <summary>
        /// One fund account. AccountOpenedDate, ReportCompletionDate and ReceivedDate are strings
        /// kept as sent, while SuperannuationProviderMembershipAccountBalanceDate and
        /// MemberAccountStatusDate are DateTime? and are parsed on read.
        /// </summary>
        public class SuperFundsDetailModel
        {
            [JsonProperty("accountOpenedDate")]
            public string AccountOpenedDate { get; set; }

            [JsonProperty("accountPhaseCode")]
            public string AccountPhaseCode { get; set; }

            [JsonProperty("accountStatusCode")]
            public string AccountStatusCode { get; set; }

            [JsonProperty("addressLine1")]
            public string AddressLine1 { get; set; }

            [JsonProperty("addressLine2")]
            public string AddressLine2 { get; set; }

            [JsonProperty("clientID")]
            public string ClientID { get; set; }

            [JsonProperty("clientAccountNumber")]
            public string ClientAccountNumber { get; set; }

            /// <summary>
            /// The JSON key is spelled clientIdentifierValuedId, unlike clientIdentifierValueId in
            /// the request model. Newtonsoft forgives only letter case when matching keys, so the
            /// spelling must match the response exactly.
            /// </summary>
            [JsonProperty("clientIdentifierValuedId")]
            public string ClientIdentifierValuedId { get; set; }

            [JsonProperty("contactPersonName")]
            public string ContactPersonName { get; set; }

            [JsonProperty("countryDecode")]
            public string CountryDecode { get; set; }

            [JsonProperty("electronicTransferIndicator")]
            public string ElectronicTransferIndicator { get; set; }

            [JsonProperty("financialYear")]
            public string FinancialYear { get; set; }

            [JsonProperty("localityName")]
            public string LocalityName { get; set; }

            /// <summary>
            /// PostCode is int?, so a leading zero in the sent value is not kept.
            /// StructrdGeographicAddrPstcd below is a string and keeps the text as sent.
            /// </summary>
            [JsonProperty("postCode")]
            public int? PostCode { get; set; }

            [JsonProperty("providerAcceptsCocontributionsIndicator")]
            public string ProviderAcceptsCocontributionsIndicator { get; set; }

            [JsonProperty("receiptNumber")]
            public string ReceiptNumber { get; set; }

            [JsonProperty("reportCompletionDate")]
            public string ReportCompletionDate { get; set; }

            [JsonProperty("receivedDate")]
            public string ReceivedDate { get; set; }

            /// <summary>
            /// RoleTypeCode is numeric here and in SuperAmountsDetailModel, but TSBRecordModel
            /// holds its role type code as a string, so values from the two must be converted
            /// before comparing.
            /// </summary>
            [JsonProperty("roleTypeCode")]
            public int? RoleTypeCode { get; set; }

            /// <summary>
            /// These abbreviated JSON keys must be matched letter for letter; the property names
            /// copy them as they stand.
            /// </summary>
            [JsonProperty("semiStructrdGeographicAddrLn1")]
            public string SemiStructrdGeographicAddrLn1 { get; set; }

            [JsonProperty("semiStructrdGeographicAddrLn2")]
            public string SemiStructrdGeographicAddrLn2 { get; set; }

            [JsonProperty("stateCode")]
            public string StateCode { get; set; }

            [JsonProperty("structrdGeogrphcAddrLocaltyNme")]
            public string StructrdGeogrphcAddrLocaltyNme { get; set; }

            [JsonProperty("structrdGeographicAddrStateCd")]
            public string StructrdGeographicAddrStateCd { get; set; }

            [JsonProperty("structrdGeographicAddrPstcd")]
            public string StructrdGeographicAddrPstcd { get; set; }

            /// <summary>
            /// These four indicators, like SuperannuationProvidedSelfManagedFundsIndicator below,
            /// are strings rather than bool, so their text passes through unchanged.
            /// </summary>
            [JsonProperty("superannuationMembershipAccountDefinedBenefitIndicator")]
            public string SuperannuationMembershipAccountDefinedBenefitIndicator { get; set; }

            [JsonProperty("superannuationMembershipAccountInsuranceIndicator")]
            public string SuperannuationMembershipAccountInsuranceIndicator { get; set; }

            [JsonProperty("superannuationMembershipAccountRolloverAcceptedIndicator")]
            public string SuperannuationMembershipAccountRolloverAcceptedIndicator { get; set; }

            [JsonProperty("superannuationMembershipAccountLastYearContributionReceivedIndicator")]
            public string SuperannuationMembershipAccountLastYearContributionReceivedIndicator { get; set; }

            [JsonProperty("superannuationProviderAddressInternetUrlAddress")]
            public string SuperannuationProviderAddressInternetUrlAddress { get; set; }

            [JsonProperty("superannuationProviderContactTelephoneAreaCode")]
            public string SuperannuationProviderContactTelephoneAreaCode { get; set; }

            [JsonProperty("superannuationProviderContactTelephoneNumber")]
            public string SuperannuationProviderContactTelephoneNumber { get; set; }

            [JsonProperty("superannuationProviderDetailFundName")]
            public string SuperannuationProviderDetailFundName { get; set; }

            /// <summary>
            /// The balance and the personal-injury election amount are decimal?, so a missing value
            /// stays null rather than becoming 0.
            /// </summary>
            [JsonProperty("superannuationRoleTypeBalanceAmount")]
            public decimal? SuperannuationRoleTypeBalanceAmount { get; set; }

            [JsonProperty("superannuationProviderMembershipContributionPersonalInjuryElectionAmount")]
            public decimal? SuperannuationProviderMembershipContributionPersonalInjuryElectionAmount { get; set; }

            [JsonProperty("productName")]
            public string ProductName { get; set; }

            [JsonProperty("superannuationProviderMembershipAccountBalanceDate")]
            public DateTime? SuperannuationProviderMembershipAccountBalanceDate { get; set; }

            [JsonProperty("superannuationProvidedSelfManagedFundsIndicator")]
            public string SuperannuationProvidedSelfManagedFundsIndicator { get; set; }

            [JsonProperty("memberAccountStatusDate")]
            public DateTime? MemberAccountStatusDate { get; set; }

            /// <summary>
            /// UniqueSuperannuationIdentifier, ClientAccountNumber, AccountStatusCode and the fund
            /// name are the four keys TSBRecordModel repeats from this type; no reference joins the
            /// two.
            /// </summary>
            [JsonProperty("uniqueSuperannuationIdentifier")]
            public string UniqueSuperannuationIdentifier { get; set; }

            [JsonProperty("membershipLostStatusCode")]
            public string MembershipLostStatusCode { get; set; }
        }

        /// <summary>
        /// Per-receipt amounts. receiptNumber, receivedDate, roleTypeCode and
        /// superannuationRoleTypeBalanceAmount repeat keys from SuperFundsDetailModel, and both
        /// date members here are strings.
        /// </summary>
        public class SuperAmountsDetailModel
        {
            [JsonProperty("receiptDate")]
            public string ReceiptDate { get; set; }

            [JsonProperty("receivedDate")]
            public string ReceivedDate { get; set; }

            [JsonProperty("receiptNumber")]
            public string ReceiptNumber { get; set; }

            [JsonProperty("roleTypeCode")]
            public int? RoleTypeCode { get; set; }

            [JsonProperty("superannuationRoleTypeBalanceAmount")]
            public decimal? SuperannuationRoleTypeBalanceAmount { get; set; }

            /// <summary>
            /// WithdrawalReceiptNumber is a separate string from ReceiptNumber; nothing here ties
            /// one to the other.
            /// </summary>
            [JsonProperty("withdrawalReceiptNumber")]
            public string WithdrawalReceiptNumber { get; set; }
        }

        /// <summary>
        /// Every member is nullable, so a form entry with only some values present still reads.
        /// BringYearForwardCapCode is an int? code.
        /// </summary>
        public class CapExceededFormDetailModel
        {
            [JsonProperty("bringYearForwardCapCode")]
            public int? BringYearForwardCapCode { get; set; }

            /// <summary>
            /// The cap, excess and remaining amounts are stored as sent; RemainingCapBalanceAmount
            /// is not computed from the other two here.
            /// </summary>
            [JsonProperty("excessNonConcessionalContributionCapAmount")]
            public decimal? ExcessNonConcessionalContributionCapAmount { get; set; }

            [JsonProperty("excessNonConcessionalContributionAmount")]
            public decimal? ExcessNonConcessionalContributionAmount { get; set; }

            [JsonProperty("formPeriodEndDate")]
            public DateTime? FormPeriodEndDate { get; set; }

            [JsonProperty("remainingCapBalanceAmount")]
            public decimal? RemainingCapBalanceAmount { get; set; }
        }

        /// <summary>
        /// A balance sub-amount record. Its codes are all strings and FormReceivedDate is
        /// DateTime?, so this type parses a received date that SuperFundsDetailModel and
        /// SuperAmountsDetailModel keep as text.
        /// </summary>
        public class TSBRecordModel
        {
            [JsonProperty("superannuationIndividualAccumulatedTotalAmountTypeCode")]
            public string SuperannuationIndividualAccumulatedTotalAmountTypeCode { get; set; }

            [JsonProperty("superannuationProviderDetailFundName")]
            public string SuperannuationProviderDetailFundName { get; set; }

            [JsonProperty("clientAccountNumber")]
            public string ClientAccountNumber { get; set; }

            [JsonProperty("uniqueSuperannuationIdentifier")]
            public string UniqueSuperannuationIdentifier { get; set; }

            [JsonProperty("accountStatusCode")]
            public string AccountStatusCode { get; set; }

            [JsonProperty("superannuationBalanceSubAmountTypeCode")]
            public string SuperannuationBalanceSubAmountTypeCode { get; set; }

            [JsonProperty("superannuationBalanceSubAmountSourceTypeCode")]
            public string SuperannuationBalanceSubAmountSourceTypeCode { get; set; }

            [JsonProperty("superannuationBalanceSubAmountRoleTypeCode")]
            public string SuperannuationBalanceSubAmountRoleTypeCode { get; set; }

            [JsonProperty("formReceivedDate")]
            public DateTime? FormReceivedDate { get; set; }

            [JsonProperty("superannuationBalanceSubAmount")]
            public decimal? SuperannuationBalanceSubAmount { get; set; }

            /// <summary>
            /// FormYear is int?, while SuperFundsDetailModel.FinancialYear is a string, so year
            /// values from the two differ in type.
            /// </summary>
            [JsonProperty("formYear")]
            public int? FormYear { get; set; }
        }
    }
}

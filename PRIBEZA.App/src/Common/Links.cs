using PRIBEZA.App.Extensions;

namespace PRIBEZA.App.Common
{
    #region Public Classes
    /// <summary>
    /// The web pages the app opens, in the in-app browser or in another app.
    /// </summary>
    public static class Links
    {
        #region Nested Classes
        /// <summary>
        /// Pages of the PRIBEZA website.
        /// </summary>
        public static class PRIBEZA
        {
            private const string Host = "https://www.pribeza.example";

            /// <summary>The home page.</summary>
            public const string Home = Host + "/";
            /// <summary>The calculators and tools.</summary>
            public const string CalculatorsAndTools = Host + "/calculators-and-tools";
            /// <summary>The disclaimer.</summary>
            public const string Disclaimer = Host + "/disclaimer";
            /// <summary>The Medicare levy page.</summary>
            public const string MedicareLevy = Host + "/medicare-levy";
            /// <summary>The terms of the linked online account.</summary>
            public const string MyGovTerms = Host + "/online-account-terms";
            /// <summary>The rates for minors.</summary>
            public const string RatesUnder18 = Host + "/tax-rates-under-18";
            /// <summary>The taxpayers' charter.</summary>
            public const string TaxpayersCharter = Host + "/taxpayers-charter";
            /// <summary>The tip-off form.</summary>
            public const string TipOff = Host + "/tip-off";
            /// <summary>The privacy page.</summary>
            public const string YourPrivacy = Host + "/privacy";
            /// <summary>The residency page.</summary>
            public const string YourResidency = Host + "/residency";

            /// <summary>
            /// The community forum.
            /// </summary>
            public static class Community
            {
                /// <summary>The forum's home page.</summary>
                public const string Home = "https://community.pribeza.example/";
            }

            /// <summary>
            /// Pages of the signed-in online services.
            /// </summary>
            public static class OnlineServices
            {
                private const string OnlineHost = "https://online.pribeza.example";

                /// <summary>The online services home.</summary>
                public const string Home = OnlineHost + "/";
                /// <summary>The capital gains tax record keeping tool.</summary>
                public const string CapitalGainsTaxRecordKeepingTool = OnlineHost + "/tools/capital-gains-tax-record-keeping";
                /// <summary>The depreciation and capital allowances tool.</summary>
                public const string DepreciationAndCapitalAllowancesTool = OnlineHost + "/tools/depreciation-and-capital-allowances";
                /// <summary>The income statements.</summary>
                public const string IncomeStatements = OnlineHost + "/income-statements";
                /// <summary>The lodgment history.</summary>
                public const string LodgmentsHistory = OnlineHost + "/lodgments/history";
                /// <summary>The payment plans.</summary>
                public const string PaymentPlans = OnlineHost + "/payment-plans";
                /// <summary>The personal services income decision tool.</summary>
                public const string PersonalServicesIncomeDecisionTool = OnlineHost + "/tools/personal-services-income";
                /// <summary>The tax accounts.</summary>
                public const string TaxAccounts = OnlineHost + "/accounts";
                /// <summary>The taxable payments annual report.</summary>
                public const string TaxablePaymentsAnnualReport = OnlineHost + "/lodgments/taxable-payments-annual-report";

                /// <summary>
                /// The tax return of the financial year, in the given mode.
                /// </summary>
                public static string CreateMyTaxLink(int financialYear, MyTaxMode mode = MyTaxMode.Lodge)
                    => $"{OnlineHost}/tax-return/{financialYear}?mode={mode.GetDescription()}";

                /// <summary>
                /// The payment page of an account.
                /// </summary>
                public static string CreateAccountPaymentLink(object accountTypeCode, object clientAccountId)
                    => $"{OnlineHost}/accounts/{accountTypeCode}/{clientAccountId}/payment";

                /// <summary>
                /// The summary page of an account.
                /// </summary>
                public static string CreateAccountSummaryLink(object clientAccountId)
                    => $"{OnlineHost}/accounts/{clientAccountId}";

                /// <summary>
                /// The payment plan of an account.
                /// </summary>
                public static string CreatePaymentPlanLink(object clientAccountId, object paymentArrangementId)
                    => $"{OnlineHost}/accounts/{clientAccountId}/payment-plans/{paymentArrangementId}";

                /// <summary>
                /// The payment page of a role of an account.
                /// </summary>
                public static string CreateRolePaymentLink(object roleTypeCode, object clientAccountId)
                    => $"{OnlineHost}/accounts/{clientAccountId}/roles/{roleTypeCode}/payment";

                /// <summary>
                /// The summary page of a role of an account.
                /// </summary>
                public static string CreateRoleSummaryLink(object clientAccountId, object roleTypeCode)
                    => $"{OnlineHost}/accounts/{clientAccountId}/roles/{roleTypeCode}";

                /// <summary>
                /// The activity statement instalment form.
                /// </summary>
                public static string CreateActivityStatementInstalmentLink(object accountTypeCode, object accountId, object formTransactionId, string lodgeByDate, string payByDate)
                    => $"{OnlineHost}/activity-statements/instalment?accountType={accountTypeCode}&account={accountId}&transaction={formTransactionId}&lodgeBy={lodgeByDate}&payBy={payByDate}";

                /// <summary>
                /// The activity statement lodgment form.
                /// </summary>
                public static string CreateActivityStatementLodgmentLink(object accountTypeCode, object accountId, object formTransactionId, string lodgeByDate, string payByDate)
                    => $"{OnlineHost}/activity-statements/lodgment?accountType={accountTypeCode}&account={accountId}&transaction={formTransactionId}&lodgeBy={lodgeByDate}&payBy={payByDate}";

                /// <summary>
                /// A new excise return of the period.
                /// </summary>
                public static string CreatePrepareExciseLodgmentLink(object accountId, string periodStart, string periodEnd)
                    => $"{OnlineHost}/excise/prepare?account={accountId}&from={periodStart}&to={periodEnd}";

                /// <summary>
                /// An excise return of the period already started.
                /// </summary>
                public static string CreateResumeExciseLodgmentLink(object accountId, string periodStart, string periodEnd, object formTransactionId)
                    => $"{OnlineHost}/excise/resume?account={accountId}&from={periodStart}&to={periodEnd}&transaction={formTransactionId}";
            }
        }

        /// <summary>
        /// Pages of other sites.
        /// </summary>
        public static class External
        {
            /// <summary>The app's page in the iOS app store.</summary>
            public const string AppleAppStore = "https://apps.example/ios/pribeza";
            /// <summary>The app's page in the Android app store.</summary>
            public const string GooglePlayStore = "https://apps.example/android/pribeza";
            /// <summary>The social media pages.</summary>
            public const string Facebook = "https://social.example/facebook/pribeza";
            /// <summary>The professional network page.</summary>
            public const string LinkedIn = "https://social.example/linkedin/pribeza";
            /// <summary>The short message page.</summary>
            public const string Twitter = "https://social.example/twitter/pribeza";
            /// <summary>The linked online account's inbox.</summary>
            public const string MyGovInbox = "https://account.example/inbox";
            /// <summary>The map provider's data centre locations.</summary>
            public const string GoogleDataCentreLocations = "https://maps.example/data-centre-locations";
            /// <summary>The map provider's terms.</summary>
            public const string GoogleMapsTerms = "https://maps.example/terms";
            /// <summary>The map provider's partner privacy page.</summary>
            public const string GooglePartnerPrivacy = "https://maps.example/partner-privacy";
            /// <summary>The map provider's privacy page.</summary>
            public const string GooglePrivacy = "https://maps.example/privacy";
        }
        #endregion
    }
    #endregion
}

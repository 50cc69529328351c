/*
 * Shared constants, grouped by nested static class. The groups are numeric codes for accounts,
 * forms, roles and statuses, character patterns with readable descriptions, font sizes, map
 * defaults, deduction limits and file names, database file names, and assorted UI and notification
 * strings. Most members are const, so each use compiles in the literal. The fields set through
 * DeviceUtilities.OnPlatform, NearMeRangeInKms, and the Deductions lists and decimals are static
 * fields instead. Each of these is initialised once, when its nested class is first used.
 */
using System.Collections.Generic;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Common
{
    public static class Values
    {
        /// <summary>
        /// Integer account type codes, listed in ascending order of value.
        /// </summary>
        public class AccountTypeCodes
        {
            public const int ActivityStatement = 6;
            public const int PetroleumResourceRentTax = 17;
            public const int MineralsResourceRentTax = 18;
            public const int GSTJointVenture = 45;
            public const int ExciseDuty = 55;
            public const int ExciseGrantsWithGIC = 65;
            public const int ExciseEquivalentGoods = 69;
            public const int ExciseInfringement = 86;
            public const int ExciseCustomsDemandA = 87;
            public const int ExciseCustomsDemandB = 88;
            public const int CivilPenaltySchemePromotion = 130;
            public const int IncomeTax = 140;
            public const int FringeBenefitsTax = 145;
            public const int TrustBeneficiary = 152;
            public const int TrustBeneficiaryNonDisclosure = 153;
            public const int UltimateBeneficiaryNonDisclosure = 154;
            public const int ICABTrustBeneficiary = 210;
            public const int FinesOrderedByCourt = 220;
            public const int OtherGovernmentAgencyCostsAndFines = 225;
            public const int PAYGWithholdingDirectorPenalty = 226;
            public const int Disputed = 227;
            public const int LegalAction = 228;
            public const int GSTDirectorPenalty = 229;
            public const int ACNCPenalty = 230;
            public const int AdministrativeReporting = 250;
            public const int ForeignResidentWithholdingPurchaser = 270;
            public const int FHSSTax = 277;
            public const int Superannuation = 400;
            public const int SuperannuationGuaranteeEmployer = 405;
            public const int SGDirectorPenalty = 406;
            public const int LuxuryCarRefund = 502;
            public const int AdministrativePenaltySMSF = 505;
            public const int AdministrativePenaltyPAF = 510;
            public const int AdministrativePenaltyAEOI = 524;
        }

        /// <summary>
        /// Form type codes, all five-digit integers.
        /// </summary>
        public static class FormTypeCodes
        {
            public const int ActivityStatement = 90010;
            public const int TaxReturnIndividuals = 90030;
            public const int GenericIndividualTaxReturn = 91860;
            public const int FBTReturn = 90150;
            public const int TaxablePaymentsAnnualReport = 93385;
            public const int ExciseDutyReturn = 90140;
        }

        public static class RoleTypeCodes
        {
            public const int TaxablePaymentsAnnualReport = 950;
        }

        /// <summary>
        /// The first four strings list the allowed characters in readable form; the Accessibility
        /// ones spell them out in words for screen readers. The rest are regular expression
        /// patterns.
        /// </summary>
        public static class CharacterPatterns
        {
            public const string SupportedMyTaxCharacters = "A-Z a-z 0-9 @ # $ % & + - _ ( ) , ' : ; ? . !";

            public const string SupportedFeedbackCharacters = "A-Z a-z 0-9 . , ! ? - : ; + % $ ' ( )";

            public const string SupportedMyTaxCharactersAccessibility = "Uppercase  A to Z, lowercase a to z, zero to nine, at, hash , dollar sign, percentage, ampersand, plus, minus, underscore, round brackets, commas, single quote, colon, semi colon, question mark, full stop and exclamation mark";

            public const string SupportedFeedbackCharactersAccessibility = "Uppercase A to Z, lowercase a to z, zero to nine, full stop, comma, exclamation mark, question mark, hyphen, colon, semi-colon, plus, percentage, dollar sign, single quote and round brackets";

            /// <summary>
            /// A negated character class: any match is one character outside the allowed set, so
            /// "A~B" matches at the tilde. Besides the listed symbols, the class also allows space,
            /// newline, carriage return, tab and forward slash; "\\-" becomes an escaped literal
            /// hyphen.
            /// </summary>
            public const string SupportedMyTaxCharacterPattern = "[^a-zA-Z0-9@#$%&+\\-_(),+':;?.,! \\n\\r\\t/]";

            /// <summary>
            /// Same class as the line above with a trailing +, so each match covers a whole run of
            /// disallowed characters: in "a~~b" the single match is "~~".
            /// </summary>
            public const string AllowedCharacters = "[^a-zA-Z0-9@#$%&+\\-_(),+':;?.,! \\n\\r\\t/]+";

            /// <summary>
            /// This class and the next are negated, so each match is a character the class does not
            /// list.
            /// </summary>
            public const string Alphanumeric = @"[^[A-Za-z0-9]";

            public const string AlphanumericWhitespace = @"[^[A-Za-z0-9\s]";

            /// <summary>
            /// Matches one character above U+007F, that is, any non-ASCII character.
            /// </summary>
            public const string UTFCharacters = @"[^\u0000-\u007F]";
        }

        /// <summary>
        /// Form status codes 110 to 113, one apart.
        /// </summary>
        public static class FormStatusCodes
        {
            public const int Processed = 110;
            public const int Suspended = 111;
            public const int Cancelled = 112;
            public const int Draft = 113;
        }

        /// <summary>
        /// Each id is 1000 plus the letter's position in the alphabet, so FormD is 1004 and FormZ
        /// is 1026. Letters with no form are skipped, not renumbered.
        /// </summary>
        public static class ActivityStatementFormIds
        {
            public const int FormA = 1001;
            public const int FormB = 1002;
            public const int FormC = 1003;
            public const int FormD = 1004;
            public const int FormF = 1006;
            public const int FormG = 1007;
            public const int FormI = 1009;
            public const int FormJ = 1010;
            public const int FormN = 1014;
            public const int FormP = 1016;
            public const int FormR = 1018;
            public const int FormS = 1019;
            public const int FormT = 1020;
            public const int FormU = 1021;
            public const int FormV = 1022;
            public const int FormW = 1023;
            public const int FormX = 1024;
            public const int FormY = 1025;
            public const int FormZ = 1026;
        }

        /// <summary>
        /// The const sizes apply on every platform. The static fields below take the iOS or Android
        /// argument through DeviceUtilities.OnPlatform when FontSizes is first initialised, and
        /// they are not readonly, so they can be reassigned at run time.
        /// </summary>
        public static class FontSizes
        {
            public const double FontSizeFavourite = 13;

            public const double FontSizeKeyDatesHeader = 18;

            public const double FontSizeKeyDatesItem = 13;
            public const double FontSubHeader = 15;

            public const double FontSizeOverlay = 17;

            public static double FontHeader = DeviceUtilities.OnPlatform(iOS: 17, Android: 18);

            public static double FontBiggerHeader = DeviceUtilities.OnPlatform(iOS: 19, Android: 20);

            public static double FontGroupHeader = DeviceUtilities.OnPlatform(iOS: 17, Android: 18);

            public static double FontSizeUploadSummaryCell = DeviceUtilities.OnPlatform(iOS: 17, Android: 18);
        }

        public static class HTTP
        {
            /// <summary>
            /// Timeout in seconds; 100 seconds is also HttpClient's own default Timeout.
            /// </summary>
            public const int DefaultHttpRequestTimeoutInSeconds = 100;
        }

        public static class LocationMap
        {
            /// <summary>
            /// Default latitude and longitude in decimal degrees; the negative latitude lies south
            /// of the equator.
            /// </summary>
            public const double DefaultPositionLatitude = -25.3370466;

            public const double DefaultPositionLongitude = 134.1659475;

            /// <summary>
            /// Ranges are in kilometres: 2200 here, 1 for LocationRangeInKms and 10 for
            /// NearMeRangeInKms below.
            /// </summary>
            public const int AustraliaRangeInKms = 2200;

            public const double LocationRangeInKms = 1;

            public const string NoMatchResultLabel = "NOMATCH";

            public const string PRIBEZAPinImage = "mapLabelPRIBEZA.png";

            public const string AusPostPinImage = "mapLabelAP.png";

            public const string MyGovPinImage = "mapLabelMyGov.png";

            /// <summary>
            /// Set per platform through DeviceUtilities.OnPlatform, 9 on iOS and 10 on Android.
            /// Like NearMeRangeInKms, it is a mutable static field, not a const.
            /// </summary>
            public static int MaxZoomoutLevel = DeviceUtilities.OnPlatform(iOS: 9, Android: 10);
            public static int NearMeRangeInKms = 10;
            // constant wording defined for map
            public const string NoMatchMessageWithoutLocationService2 = "Turn on location service to determine your location.";
        }

        public static class Deductions
        {
            /// <summary>
            /// Count limits: 10 work-related vehicles and 20 each for self-education and
            /// work-related groups.
            /// </summary>
            public const int MaxWorkRelatedVehicles = 10;
            public const int MaxSelfEducationGroup = 20;
            public const int MaxWorkRelatedGroup = 20;

            public const string Asterisk = "*";

            /// <summary>
            /// Decimal places: 2 for calculated amounts and 0 when working in whole dollars.
            /// </summary>
            public const int DeducationCalculationPrecision = 2;

            public const int DeductionWholeDollarPrecision = 0;

            public const int SelfEdThreshold = 250;

            public const string ExportedDeductionsDataFileName = "myDeductionExpenses.csv";
            /// <summary>
            /// A composite format string. {0:yyyy-MM-dd_HH-mm} formats a DateTime as
            /// year-month-day, an underscore, then the 24-hour hour and minute. Hyphens stand in
            /// for colons so the result stays usable as a file name, and the parentheses are
            /// literal.
            /// </summary>
            public const string ExportedDataZipFileName = "PRIBEZA_myDeductions_({0:yyyy-MM-dd_HH-mm}).zip";
            public const string CloudBackupFolderName = "PRIBEZA app";
            public const string UriValueBackup = "atogovau://mobileApp/myDeductions/Backup";

            /// <summary>
            /// static readonly fixes only the list reference. Add or Remove still change the shared
            /// list for every user of it. Employees get three trip use types here; sole traders get
            /// one below.
            /// </summary>
            public static readonly List<TripModel.TripUseType> EmployeeTripTypes = new List<TripModel.TripUseType>
            {
                TripModel.TripUseType.Work, TripModel.TripUseType.SelfEducation, TripModel.TripUseType.Private
            };

            public static readonly List<TripModel.TripUseType> SoleTraderTripTypes = new List<TripModel.TripUseType>
            {
                TripModel.TripUseType.SoleTrader
            };

            /// <summary>
            /// Decimal literals keep exact values: a threshold of 5000, and a distance cap with
            /// nine whole digits and two decimals.
            /// </summary>
            public static readonly decimal CentsPerKilometreClaimableThreshold = 5000.0M;

            public static readonly decimal MaximumDistance = 999999999.99M;
        }

        public static class Logbooks
        {
            public const int LogbookLifespan = 5;
        }

        public static class SavedReports
        {
            public const string UploadedSummaryReportsTitle = "Uploaded Summary Reports";
            public const string Cancel = "Cancel";
            public const string DeleteResult = "Delete result";
            public const string ViewResult = "View result";
            public const string SharePDF = "Share via PDF";
            public const string ShareEmail = "Share via email";
        }

        /// <summary>
        /// Two separate SQLite files, one for user data and one for app data.
        /// </summary>
        public static class Database
        {
            public const string UserDatabaseFileName = "PRIBEZAMobileAppSQLite.db3";
            public const string AppDatabaseFileName = "AppDataSQLite.db3";
        }

        public static class PullToRefresh
        {
            public const int Delay = 1000;
        }

        public static class LocationsFilterBy
        {
            /// <summary>
            /// Splitting on ',' gives four filter names, and the first one equals All below.
            /// </summary>
            public const string AllFilters = "All,PRIBEZA,myGov,AusPost";
            public const string All = "All";
        }

        public static class AccessibilityMessages
        {
            public const string ValidationErrorPrefixMessage = "Unable to save, error is detected.";
            public const string OpensViaATOO = "Opens via Online Services";
        }

        public static class Notifications
        {
            public const string KeyNotificationId = @"NOTIFICATION_ID";
            public const string KeyNotificationUri = @"NOTIFICATION_URI";
            public const string KeyNotificationActionPositive = @"NOTIFICATION_ACTION_POSITION";
            public const string KeyNotificationActionNegative = @"NOTIFICATION_ACTION_NEGATIVE";
        }

        public static class Suffixes
        {
            /// <summary>
            /// Appended to an image name, so "logo" becomes "logo_Tablet".
            /// </summary>
            public const string ImageNameSuffixTablet = "_Tablet";
        }

        public static class ThirdParty
        {
            public static class Google
            {
                public const string PoweredByIcon = "powered_by_google_on_white.png";
            }
        }
    }
}

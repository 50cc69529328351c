/*
 * Describes a nested JSON request body for Newtonsoft.Json. The root names a client by identifier
 * value and type code, gives a period start date, and holds three separate lists: vehicles,
 * expenses and payments. Each vehicle nests its own logbooks and each logbook nests its trips, so
 * the whole request serializes as one tree with no shared objects. The types hold data only. No
 * member validates, computes or links values, so every total, distance and percentage must be set
 * consistently by whoever builds the object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Services
{
    /// <summary>
    /// All three list properties start as empty lists, so a newly built request serializes empty
    /// arrays instead of null, and callers can Add to them without a null check; a list becomes
    /// null only if a caller assigns null.
    /// </summary>
    public class AddDeductionsRequestModel
    {
        [JsonProperty("clientIdentifierValueId")]
        public string ClientIdentifierValueId { get; set; }

        [JsonProperty("clientIdentifierTypeCode")]
        public string ClientIdentifierTypeCode { get; set; }

        /// <summary>
        /// PeriodBeginDate is a non-nullable DateTime, so if it is never set it is still sent, as
        /// DateTime.MinValue, and reading a JSON null into it makes Newtonsoft throw.
        /// </summary>
        [JsonProperty("periodBeginDate")]
        public DateTime PeriodBeginDate { get; set; }

        [JsonProperty("vehicles")]
        public List<VehicleModel> Vehicles { get; set; } = new List<VehicleModel>();

        [JsonProperty("expenses")]
        public List<ExpenseModel> Expenses { get; set; } = new List<ExpenseModel>();

        [JsonProperty("payments")]
        public List<PaymentModel> Payments { get; set; } = new List<PaymentModel>();

        /// <summary>
        /// One vehicle. The purchase and disposal members are nullable and can be left unset, while
        /// the two indicator flags and CreatedOn are value types that always carry a value,
        /// DateTime.MinValue in CreatedOn's case when unset.
        /// </summary>
        public class VehicleModel
        {
            [JsonProperty("vehicleTypeCode")]
            public string VehicleTypeCode { get; set; }

            [JsonProperty("vehicleRegistrationNumber")]
            public string VehicleRegistrationNumber { get; set; }

            [JsonProperty("vehicleOwnershipTypeCode")]
            public string VehicleOwnershipTypeCode { get; set; }

            [JsonProperty("vehicleDescription")]
            public string VehicleDescription { get; set; }

            /// <summary>
            /// Both indicator flags on a vehicle are plain bool, so an unset flag and an explicit
            /// false look the same on the wire.
            /// </summary>
            [JsonProperty("usePreviousYearLogbookIndicator")]
            public bool UsePreviousYearLogbookIndicator { get; set; }

            /// <summary>
            /// Purchase value, odometer reading and date are independent nullable properties;
            /// nothing here requires them to be set together, and the same holds for the three
            /// disposal members below.
            /// </summary>
            [JsonProperty("purchaseValueAmount")]
            public decimal? PurchaseValueAmount { get; set; }

            [JsonProperty("purchaseOdometerKilometreNumber")]
            public decimal? PurchaseOdometerKilometreNumber { get; set; }

            [JsonProperty("purchaseDate")]
            public DateTime? PurchaseDate { get; set; }

            [JsonProperty("mainVehicleIndicator")]
            public bool MainVehicleIndicator { get; set; }

            [JsonProperty("lastBeingUsedDate")]
            public DateTime? LastBeingUsedDate { get; set; }

            [JsonProperty("disposalValueAmount")]
            public decimal? DisposalValueAmount { get; set; }

            [JsonProperty("disposalOdometerKilometreNumber")]
            public decimal? DisposalOdometerKilometreNumber { get; set; }

            [JsonProperty("disposalDate")]
            public DateTime? DisposalDate { get; set; }

            [JsonProperty("createdOn")]
            public DateTime CreatedOn { get; set; }

            /// <summary>
            /// Starts empty. A trip belongs to a vehicle only by sitting in the Trips list of one
            /// of the vehicle's logbooks.
            /// </summary>
            [JsonProperty("logBooks")]
            public List<LogBookModel> LogBooks { get; set; } = new List<LogBookModel>();

            public class LogBookModel
            {
                [JsonProperty("centsPerKilometreIndicator")]
                public bool CentsPerKilometreIndicator { get; set; }

                /// <summary>
                /// The three usage percentages are unconstrained decimals. Nothing here limits them
                /// to 0–100 or checks their sum, so values of 60, 30 and 30 would serialize exactly
                /// as given.
                /// </summary>
                [JsonProperty("selfEducationUsePercentage")]
                public decimal? SelfEducationUsePercentage { get; set; }

                [JsonProperty("businessUsePercentage")]
                public decimal? BusinessUsePercentage { get; set; }

                [JsonProperty("endOdometerKilometreNumber")]
                public decimal? EndOdometerKilometreNumber { get; set; }

                [JsonProperty("startOdometerKilometreNumber")]
                public decimal? StartOdometerKilometreNumber { get; set; }

                /// <summary>
                /// The logbook end and start dates are non-nullable and unchecked, so an end before
                /// the start is accepted and an unset date becomes DateTime.MinValue.
                /// </summary>
                [JsonProperty("logbookEndDate")]
                public DateTime LogbookEndDate { get; set; }

                [JsonProperty("logbookStartDate")]
                public DateTime LogbookStartDate { get; set; }

                [JsonProperty("soleTraderUsePercentage")]
                public decimal? SoleTraderUsePercentage { get; set; }

                [JsonProperty("trips")]
                public List<TripModel> Trips { get; set; } = new List<TripModel>();

                /// <summary>
                /// One trip inside a logbook. The three bool? indicators can be true, false or
                /// null, unlike ClaimableTripIndicator, which is a plain bool and always holds true
                /// or false.
                /// </summary>
                public class TripModel
                {
                    [JsonProperty("tripUseTypeCode")]
                    public string TripUseTypeCode { get; set; }

                    [JsonProperty("tripDescription")]
                    public string TripDescription { get; set; }

                    [JsonProperty("tripDate")]
                    public DateTime TripDate { get; set; }

                    /// <summary>
                    /// The odometer readings and the three distance members are separate
                    /// auto-properties. Setting a start of 1000 and an end of 1250 does not put 250
                    /// into any distance field, so the builder must set the distance itself.
                    /// </summary>
                    [JsonProperty("startOdometerKilometreNumber")]
                    public decimal? StartOdometerKilometreNumber { get; set; }

                    [JsonProperty("startLocationDescription")]
                    public string StartLocationDescription { get; set; }

                    [JsonProperty("returnTripIndicator")]
                    public bool? ReturnTripIndicator { get; set; }

                    [JsonProperty("multiTripCount")]
                    public int? MultiTripCount { get; set; }

                    [JsonProperty("manualEntryIndicator")]
                    public bool? ManualEntryIndicator { get; set; }

                    [JsonProperty("manualEnteredDistanceKilometreNumber")]
                    public decimal? ManualEnteredDistanceKilometreNumber { get; set; }

                    [JsonProperty("endOdometerKilometreNumber")]
                    public decimal? EndOdometerKilometreNumber { get; set; }

                    [JsonProperty("endLocationDescription")]
                    public string EndLocationDescription { get; set; }

                    [JsonProperty("distanceTrackingMethodCode")]
                    public string DistanceTrackingMethodCode { get; set; }

                    /// <summary>
                    /// DistanceInKilometresNumber is the only non-nullable distance member, so it
                    /// is always sent, as 0 when unset.
                    /// </summary>
                    [JsonProperty("distanceInKilometresNumber")]
                    public decimal DistanceInKilometresNumber { get; set; }

                    [JsonProperty("claimableTripIndicator")]
                    public bool ClaimableTripIndicator { get; set; }

                    [JsonProperty("calculatedDistanceKilometreNumber")]
                    public decimal? CalculatedDistanceKilometreNumber { get; set; }

                    [JsonProperty("soleTraderRecordIndicator")]
                    public bool? SoleTraderRecordIndicator { get; set; }
                }
            }
        }

        /// <summary>
        /// Expenses sit beside vehicles rather than inside them. vehicleRegistrationNumber is the
        /// only vehicle field an expense repeats, and no object reference joins the two.
        /// </summary>
        public class ExpenseModel
        {
            [JsonProperty("vehicleRegistrationNumber")]
            public string VehicleRegistrationNumber { get; set; }

            [JsonProperty("recordedDate")]
            public DateTime RecordedDate { get; set; }

            [JsonProperty("expenseTypeCode")]
            public string ExpenseTypeCode { get; set; }

            [JsonProperty("expenseTotalAmount")]
            public decimal ExpenseTotalAmount { get; set; }

            [JsonProperty("expenseSubTypeCode")]
            public string ExpenseSubTypeCode { get; set; }

            [JsonProperty("expenseDescription")]
            public string ExpenseDescription { get; set; }

            /// <summary>
            /// ClaimedAmount is not computed from ExpenseTotalAmount and ClaimablePercentage. With
            /// a total of 200 and a percentage of 50, ClaimedAmount stays 0 until it is set to 100
            /// by hand.
            /// </summary>
            [JsonProperty("claimedAmount")]
            public decimal ClaimedAmount { get; set; }

            [JsonProperty("claimablePercentage")]
            public decimal? ClaimablePercentage { get; set; }

            [JsonProperty("gstAmount")]
            public decimal? GSTAmount { get; set; }

            [JsonProperty("soleTraderRecordIndicator")]
            public bool? SoleTraderRecordIndicator { get; set; }

            [JsonProperty("gstRegisteredIndicator")]
            public bool? GSTRegisteredIndicator { get; set; }
        }

        /// <summary>
        /// Unlike in ExpenseModel, both GST members here are non-nullable, so every payment sends a
        /// GST flag and amount, false and 0 when unset.
        /// </summary>
        public class PaymentModel
        {
            [JsonProperty("paymentReferenceText")]
            public string PaymentReferenceText { get; set; }

            [JsonProperty("paymentMethodCode")]
            public string PaymentMethodCode { get; set; }

            [JsonProperty("paymentDescription")]
            public string PaymentDescription { get; set; }

            [JsonProperty("paymentDate")]
            public DateTime PaymentDate { get; set; }

            [JsonProperty("paymentAmount")]
            public decimal PaymentAmount { get; set; }

            [JsonProperty("gstRegisteredIndicator")]
            public bool GSTRegisteredIndicator { get; set; }

            [JsonProperty("gstAmount")]
            public decimal GSTAmount { get; set; }
        }
    }
}

using System;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// A trip row in the user database (table TripModel). Dates are stored as ticks.
    /// </summary>
    public class TripModel : IRecordModel
    {
        /// <summary>
        /// The use a trip is recorded for; stored as its number in TripType.
        /// </summary>
        public enum TripUseType
        {
            [Description("Work")]
            Work,
            [Description("Self-education")]
            SelfEducation,
            [Description("Business")]
            SoleTrader,
            [Description("Private")]
            Private,
            [Description("Business use")]
            Business,
            [Description("Public officer")]
            PublicOfficer
        }

        /// <summary>
        /// How the trip was recorded; stored as its number in TripTrackingMethod (Odometer is 0).
        /// </summary>
        public enum TrackingMethod
        {
            [Description("Odometer")]
            Odometer = 0,
            [Description("GPS")]
            GPS,
            [Description("Point to point")]
            P2P,
            PointToPoint = P2P
        }

        /// <summary>
        /// Where a trip sits among the trips of a logbook.
        /// </summary>
        public enum TripOrderPositionType
        {
            None,
            Last
        }

        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public DateTime Date { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        public TripUseType TripType { get; set; }

        public TrackingMethod TripTrackingMethod { get; set; }

        public ClientType ClientType { get; set; }

        public Guid? VehicleId { get; set; }

        public Guid? VehicleLogbookId { get; set; }

        public string Description { get; set; }

        public string StartLocation { get; set; }

        public string EndLocation { get; set; }

        public string StartLocationPlaceId { get; set; }

        public string EndLocationPlaceId { get; set; }

        public bool IsValidStartLocation { get; set; }

        public bool IsValidEndLocation { get; set; }

        public string StartLatitude { get; set; }

        public string StartLongtitude { get; set; }

        public string EndLatitude { get; set; }

        public string EndLongtitude { get; set; }

        public decimal? StartOdometer { get; set; }

        public decimal? EndOdometer { get; set; }

        public decimal TotalDistance { get; set; }

        public decimal CalculatedDistance { get; set; }

        public decimal ManualDistance { get; set; }

        public bool IsManualProcess { get; set; }

        public bool ReturnTripFlag { get; set; }

        public int MultiTripCounter { get; set; }

        public bool CanClaimFlag { get; set; }

        public bool IsFavourite { get; set; }

        public TripOrderPositionType TripOrderPosition { get; set; }

        /// <summary>
        /// Set when the trip was copied from a favourite; not stored.
        /// </summary>
        [Ignore]
        public bool LoadedFromFavourite { get; set; }

        /// <summary>
        /// Called once the trip has been changed; not stored.
        /// </summary>
        [Ignore]
        public Action DataChangedCompletionHandler { get; set; }

        /// <summary>
        /// The trip date as list text.
        /// </summary>
        [Ignore]
        public string DisplayDate => Date.ToString("dd MMM yyyy");

        /// <summary>
        /// The same rule as TripDatabase's completeness criterion, on this row.
        /// </summary>
        public bool IsIncomplete()
        {
            var maximum = 999999999.99m;
            bool HasStart() => !string.IsNullOrWhiteSpace(StartLocation) || !string.IsNullOrWhiteSpace(StartLatitude) || !string.IsNullOrWhiteSpace(StartLongtitude);
            bool HasEnd() => !string.IsNullOrWhiteSpace(EndLocation) || !string.IsNullOrWhiteSpace(EndLatitude) || !string.IsNullOrWhiteSpace(EndLongtitude);

            if (TotalDistance <= 0 || TotalDistance > maximum) return true;
            if (StartOdometer > maximum || EndOdometer > maximum) return true;
            if (!VehicleId.HasValue || VehicleId == Guid.Empty) return true;
            if (string.IsNullOrWhiteSpace(Description)) return true;
            if ((TripTrackingMethod == TrackingMethod.P2P || TripTrackingMethod == TrackingMethod.GPS) && (!HasStart() || !HasEnd())) return true;
            if (TripTrackingMethod == TrackingMethod.Odometer && (!StartOdometer.HasValue || !EndOdometer.HasValue)) return true;
            return false;
        }
    }
}

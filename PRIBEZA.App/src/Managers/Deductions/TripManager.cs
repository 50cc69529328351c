/*
 * TripManager is a lazily created singleton over the trip database it inherits from RecordManager,
 * and most members hand their arguments to Database and copy the result with ToList, so callers
 * get a filled list rather than a deferred query. A few methods add in-memory filtering after the
 * query: dropping private trips, matching a tracking method, or matching trip types for a month.
 * The logbook methods load trips, change fields and write each trip back through SaveTrip, one
 * save per trip. GetTripsOdometerReadings supplies the trip readings that
 * MyDeductionsValidationManager.GetOdometerReadings extends with logbook readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the user's trips through the registered trip database. A financial year of
    /// 0 covers every year.
    /// </summary>
    public class TripManager : RecordManager<ITripDatabase, TripModel>
    {
        /// <summary>
        /// Static, so the one manager created by Instance is kept and shared for the rest of the
        /// process.
        /// </summary>
        static TripManager _instance;

        /// <summary>
        /// Private, so Instance is the only way to obtain a TripManager.
        /// </summary>
        private TripManager()
        {
        }

        /// <summary>
        /// The ??= operator creates the manager only while _instance is null, and every later read
        /// returns that same object.
        /// </summary>
        public static TripManager Instance => _instance ??= new TripManager();

        #region Records

        /// <summary>
        /// Returns whatever SelectSingleRow gives for the id; SetFavouriteTrip treats a null result
        /// as nothing to update.
        /// </summary>
        public TripModel GetTrip(Guid id) => Database.SelectSingleRow(id);

        public Guid SaveTrip(TripModel trip) => Save(trip);

        public int DeleteTrip(TripModel trip) => Delete(trip);

        /// <summary>
        /// Marks the saved trip as a favourite or not.
        /// </summary>
        public void SetFavouriteTrip(Guid id, bool isFavourite)
        {
            // The whole record is loaded and written back, so only IsFavourite changes and every
            // other field keeps its stored value.
            var trip = GetTrip(id);
            // An id with no saved trip is ignored without an error, and nothing is saved.
            if (trip != null)
            {
                trip.IsFavourite = isFavourite;
                SaveTrip(trip);
            }
        }

        /// <summary>
        /// ToList runs the query here, before the list is returned.
        /// </summary>
        public IEnumerable<TripModel> GetFavouriteTrips() => Database.GetFavouriteTrips().ToList();

        #endregion

        #region Counts and totals

        /// <summary>
        /// Passes financial year 0, so trips of every year are counted; no completion filter is
        /// given, so the database's default for that parameter applies.
        /// </summary>
        public int CountTrips() => Database.CountTrips(0);

        /// <summary>
        /// Only incomplete trips of the given year are counted.
        /// </summary>
        public int CountIncompleteTrips(int financialYear) => Database.CountTrips(financialYear, CompletionInclusion.Incomplete);

        public int GetLastFinancialYear() => Database.GetLastFinancialYear();

        /// <summary>
        /// The most recently entered incomplete trip of the selected financial year.
        /// </summary>
        public TripModel GetLatestIncompleteTrip() => Database.GetLatestIncompleteTrip(Configuration.Settings.SelectedFinancialYear);

        /// <summary>
        /// Each grouped total passes tripTypes to the database unchanged, null included; only the
        /// key type of QueryResult differs between them: a string, a month date, a use type, a
        /// tracking method, or a string for the vehicle.
        /// </summary>
        public IEnumerable<QueryResult<string, decimal, int>> GetDistancesByCompleteAndPrivate(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetDistancesByCompleteAndPrivate(financialYear, tripTypes).ToList();

        public IEnumerable<QueryResult<DateTime, decimal, int>> GetDistancesByMonth(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetDistancesByMonth(financialYear, tripTypes).ToList();

        public IEnumerable<QueryResult<TripModel.TripUseType, decimal, int>> GetDistancesByUseType(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetDistancesByUseType(financialYear, tripTypes).ToList();

        public IEnumerable<QueryResult<TripModel.TrackingMethod, decimal, int>> GetDistancesByTrackingMethod(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetDistancesByTrackingMethod(financialYear, tripTypes).ToList();

        public IEnumerable<QueryResult<string, decimal, int>> GetDistancesByVehicle(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetDistancesByVehicle(financialYear, tripTypes).ToList();

        /// <summary>
        /// The deductible distance of the vehicle's trips in the financial year, leaving out the
        /// given trips.
        /// </summary>
        public decimal SumDeductibleTripsDistanceForVehicle(Guid vehicleId, int financialYear, IEnumerable<Guid> tripsToExclude = null) =>
            Database.SumDeductibleTripsDistanceForVehicle(vehicleId, financialYear, CompletionInclusion.All, tripsToExclude);

        #endregion

        #region Lists

        /// <summary>
        /// Only complete trips are returned, with no trip-type filter.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTrips(int financialYear) => Database.GetTrips(financialYear, CompletionInclusion.Complete).ToList();

        /// <summary>
        /// Unlike the completed list above, this one takes tripTypes and passes it to the query.
        /// </summary>
        public IEnumerable<TripModel> GetIncompleteTrips(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetTrips(financialYear, CompletionInclusion.Incomplete, tripTypes).ToList();

        /// <summary>
        /// Private trips are removed in memory after the query, so even tripTypes = [Private]
        /// yields an empty list.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsNonPrivate(int financialYear, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetTrips(financialYear, CompletionInclusion.Complete, tripTypes).Where(x => x.TripType != TripModel.TripUseType.Private).ToList();

        /// <summary>
        /// Uses the use-type query rather than GetTrips, so only trips whose type is Private come
        /// back.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsPrivate(int financialYear) =>
            Database.GetTripsForUseType(TripModel.TripUseType.Private, financialYear, CompletionInclusion.Complete).ToList();

        /// <summary>
        /// The completed non-private trips of the month that starts at the given date.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsForMonth(DateTime month, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetTripsForMonth(month, CompletionInclusion.Complete).Where(x => tripTypes == null || !tripTypes.Any() || tripTypes.Contains(x.TripType)).ToList();

        /// <summary>
        /// Same query as the private list, with the use type supplied by the caller.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsForUseType(int financialYear, TripModel.TripUseType tripUseType) =>
            Database.GetTripsForUseType(tripUseType, financialYear, CompletionInclusion.Complete).ToList();

        /// <summary>
        /// VehicleInclusion is passed through to the database, which decides which vehicles it
        /// matches.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsForUseAndVehicleType(int financialYear, TripModel.TripUseType tripUseType, VehicleInclusion vehicleInclusion) =>
            Database.GetTripsForUseAndVehicleType(tripUseType, financialYear, vehicleInclusion, CompletionInclusion.Complete).ToList();

        /// <summary>
        /// The tracking method is matched in memory after the trip-type query has run.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsForTrackingMethod(int financialYear, TripModel.TrackingMethod trackingMethod, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetTrips(financialYear, CompletionInclusion.Complete, tripTypes).Where(x => x.TripTrackingMethod == trackingMethod).ToList();

        /// <summary>
        /// The completed trips of the vehicle with the given registration.
        /// </summary>
        public IEnumerable<TripModel> GetCompletedTripsForVehicle(int financialYear, string vehicleRegistration, List<TripModel.TripUseType> tripTypes = null) =>
            Database.GetCompletedTripsForVehicle(financialYear, vehicleRegistration, tripTypes).ToList();

        /// <summary>
        /// completionInclusion defaults to All, unlike the GetCompleted methods, so incomplete
        /// trips are included unless the caller says otherwise.
        /// </summary>
        public IEnumerable<TripModel> GetAllTripsByVehicleType(Guid vehicleId, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All) =>
            Database.GetAllTripsByVehicleType(vehicleId, financialYear, vehicleInclusion, completionInclusion).ToList();

        public IEnumerable<TripModel> GetNonDeductibleTrips(int financialYear) => Database.GetNonDeductibleTrips(financialYear).ToList();

        public IEnumerable<TripModel> GetInvalidAddressTrips() => Database.GetInvalidAddressTrips().ToList();

        #endregion

        #region Vehicles and logbooks

        /// <summary>
        /// Returned straight from the database, not copied into a list.
        /// </summary>
        public TripModel GetEarliestTripForVehicle(Guid vehicleId) => Database.GetEarliestTripForVehicle(vehicleId);

        /// <summary>
        /// The trip reading with the lowest (or highest) odometer value of the vehicle; null when
        /// no trip of it has one.
        /// </summary>
        public TripOdometerReadingModel GetLowestOrHighestOdometerReading(Guid vehicleId, bool lowest = true) =>
            Database.GetLowestOrHighestOdometerReading(vehicleId, lowest).FirstOrDefault();

        /// <summary>
        /// The excluded reading is passed to the database unchanged; the validation manager calls
        /// this with none and appends logbook readings to the result.
        /// </summary>
        public IEnumerable<TripOdometerReadingModel> GetTripsOdometerReadings(Guid vehicleId, DateTime date, TripOdometerReadingModel excludeTripReading = null) =>
            Database.GetTripsOdometerReadings(vehicleId, date, excludeTripReading).ToList();

        /// <summary>
        /// The int the database returns is passed back unchanged.
        /// </summary>
        public int AddTripsToLogbook(decimal startLogbookReading, Guid logbookId, Guid vehicleId) =>
            Database.AddTripsToLogbook(startLogbookReading, logbookId, vehicleId);

        /// <summary>
        /// The close date, logbook id, close reading and vehicle id go to the database as given,
        /// and its int result is returned unchanged.
        /// </summary>
        public int RemoveLogbookForTripsOutsideLogbookPeriod(DateTime logbookCloseDate, Guid logbookId, decimal closeReading, Guid vehicleId) =>
            Database.RemoveLogbookForTripsOutsideLogbookPeriod(logbookCloseDate, logbookId, closeReading, vehicleId);

        /// <summary>
        /// Detaches every trip from the logbook.
        /// </summary>
        public void RemoveLogbookFromTrips(VehicleLogbookModel logbook)
        {
            // ToList fixes the set of trips before the loop starts saving them, so each save does
            // not happen while the query is still being read.
            foreach (var trip in Database.GetTripsForLogbook(logbook.PK).ToList())
            {
                // The logbook link and the order position are cleared together, so no trip keeps a
                // position in a logbook it no longer belongs to.
                trip.VehicleLogbookId = null;
                trip.TripOrderPosition = TripModel.TripOrderPositionType.None;
                SaveTrip(trip);
            }
        }

        /// <summary>
        /// The logbook's trip with the latest date.
        /// </summary>
        public TripModel GetLastestTripByLogbookId(Guid logbookId) =>
            Database.GetTripsForLogbook(logbookId).OrderByDescending(x => x.Date).ThenByDescending(x => x.CreatedDate).FirstOrDefault();

        /// <summary>
        /// The total for the use type is computed by the database, not by summing trips here.
        /// </summary>
        public decimal GetTotalTripTypeDistanceForLogbook(Guid logbookId, TripModel.TripUseType type) => Database.GetTotalTripTypeDistanceForLogbook(logbookId, type);

        #endregion
    }
}

using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;
using PRIBEZA.App.Models;
using static PRIBEZA.App.Models.Deductions.TripModel;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// Interface for TripModel database operations
    /// </summary>
    /// <seealso cref="IBaseDatabaseAccessor{TripModel, Guid}" />
    public interface ITripDatabase : IBaseDatabaseAccessor<TripModel, Guid>
    {
        /// <summary>
        /// Gets the trips.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<TripModel> GetTrips(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Gets trips by type for financial year and completion.
        /// </summary>
        /// <param name="tripUseType">Type of the trip use.</param>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        /// <returns></returns>
        IEnumerable<TripModel> GetTripsForUseType(TripModel.TripUseType tripUseType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the trips for use and vehicle use.
        /// </summary>
        /// <param name="tripUseType">Type of the trip use.</param>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="vehicleInclusion">The vehicle inclusion.</param>
        /// <param name="completionInclusion">The completion inclusion.</param>
        /// <returns></returns>
        IEnumerable<TripModel> GetTripsForUseAndVehicleType(TripModel.TripUseType tripUseType, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets trips by financial year, trip use type, and claimable status.
        /// </summary>
        /// <param name="tripUseType">Type of the trip use.</param>
        /// <param name="claimable">if set to <c>true</c> [claimable].</param>
        /// <param name="financialYear">The financial year.</param>
        /// <returns></returns>
        IEnumerable<TripModel> GetTripsByFinancialYearAndTripUseTypeAndClaimable(TripModel.TripUseType tripUseType, bool claimable, int financialYear);

        /// <summary>
        /// Gets the trips for vehicle.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<TripModel> GetTripsForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets trips for a logbook
        /// </summary>
        /// <param name="logbookId">Logbook Id</param>
        /// <returns></returns>
        IEnumerable<TripModel> GetTripsForLogbook(Guid logbookId, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the financial years.
        /// </summary>
        /// <param name="addCurrentFinancialYear">if set to <c>true</c> [add current financial year].</param>
        IEnumerable<int> GetFinancialYears(bool addCurrentFinancialYear = true);

        /// <summary>
        /// Gets the final financial year.
        /// </summary>
        int GetLastFinancialYear();

        /// <summary>
        /// Counts the trips.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        int CountTrips(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Count the trips for Client Type.
        /// </summary>
        /// <param name="clientType">Client Type</param>
        /// <param name="financialYear">financialYear</param>
        /// <param name="inclusion">The completion inclusion</param>
        /// <returns></returns>
        int CountTripsForClientType(ClientType clientType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Count the trips based on the Trip Use Type
        /// </summary>
        /// <param name="useType">Trip Use type</param>
        /// <param name="financialYear">financialYear</param>
        /// <param name="inclusion">The completion inclusion</param>
        int CountTripsForUseType(TripModel.TripUseType useType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Counts the trips for use and vehicle type.
        /// </summary>
        /// <param name="useType">Type of the use.</param>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="vehicleInclusion">The vehicle inclusion.</param>
        int CountTripsForUseAndVehicleType(TripModel.TripUseType useType, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All);

        /// <summary>
        /// Counts the number of trips for a vehicle in the financial year.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="financialYear">The financial year.</param>
        int CountTripsForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Sums the deductible trips for a vehicle in the financial year.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="financialYear">The financial year.</param>
        decimal SumDeductibleTripsDistanceForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All, IEnumerable<Guid> tripsToExclude = null);

        /// <summary>
        /// Gets the total kms travelled in a year.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="tripTypes">The trip use types to include.</param>
        decimal GetTotalKmsTravelled(int financialYear, List<TripModel.TripUseType> tripTypes = null);
        
        /// <summary>
        /// Gets Valid Completed Work Travel trips ready to be uploaded
        /// </summary>
        /// <param name="financialYear"></param>
        /// <returns></returns>
        IEnumerable<TripModel> GetValidTripsForUploadByFinancialYear(int financialYear);

        /// <summary>
        /// Gets the Latest Trip.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        TripModel GetLatestTrip(int financialYear);

        /// <summary>
        /// Gets the Latest Incomplete trip.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        TripModel GetLatestIncompleteTrip(int financialYear);

        /// <summary>
        /// Gets the earliest trip for vehicle.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        TripModel GetEarliestTripForVehicle(Guid vehicleId, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the trips odometer readings.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="date">The date.</param>
        /// <param name="excludeTripReading">The exclude trip reading.</param>
        IEnumerable<TripOdometerReadingModel> GetTripsOdometerReadings(Guid vehicleId, DateTime date, TripOdometerReadingModel excludeTripReading = null);

        /// <summary>
        /// Gets the total trip type distance for logbook
        /// </summary>
        /// <param name="logbookId">Logbook Id</param>
        /// <param name="type">Type to filter on</param>
        decimal GetTotalTripTypeDistanceForLogbook(Guid logbookId, TripModel.TripUseType type);

        /// <summary>
        /// Gets the lowest or highest odometer reading.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="isLowest">if set to <c>true</c> [is lowest].</param>
        IEnumerable<TripOdometerReadingModel> GetLowestOrHighestOdometerReading(Guid vehicleId, bool isLowest = true);

        /// <summary>
        /// Adds the trips to logbook
        /// </summary>
        /// <param name="startLogbookReading"></param>
        /// <param name="logbookId"></param>
        /// <param name="vehicleId"></param>
        /// <returns></returns>
        int AddTripsToLogbook(decimal startLogbookReading, Guid logbookId, Guid vehicleId);

        /// <summary>
        /// Removes logbooks if record outside of logbook period
        /// </summary>
        /// <param name="logbookCloseDate"></param>
        /// <param name="logbookId"></param>
        /// <param name="closeReading"></param>
        /// <param name="vehicleId"></param>
        /// <returns></returns>
        int RemoveLogbookForTripsOutsideLogbookPeriod(DateTime logbookCloseDate, Guid logbookId, decimal closeReading, Guid vehicleId);

        /// <summary>
        /// Returns the distances by vehicle
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="tripTypes"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<string, decimal, int>> GetDistancesByVehicle(int financialYear, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Returns the Distances by trip type (common/private)
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="tripTypes"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<string, decimal, int>> GetDistancesByCompleteAndPrivate(int financialYear, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Returns the Distances by trip use type
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="tripTypes"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<TripModel.TripUseType, decimal, int>> GetDistancesByUseType(int financialYear, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Get Distances by tracking method (auto/manual)
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="tripTypes"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<TrackingMethod, decimal, int>> GetDistancesByTrackingMethod(int financialYear, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Get Distances by month
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="tripTypes"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<DateTime, decimal, int>> GetDistancesByMonth(int financialYear, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Convert trips to processable data structure for the reviewing
        /// </summary>
        /// <param name="month"></param>
        /// <param name="inclusion"></param>
        /// <returns></returns>
        IEnumerable<TripModel> GetTripsForMonth(DateTime month, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Returns the completed Work trips for the vehicle.
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="vehicle"></param>
        /// <returns></returns>
        IEnumerable<TripModel> GetCompletedTripsForVehicle(int financialYear, string vehicle, List<TripModel.TripUseType> tripTypes = null);

        /// <summary>
        /// Gets the favourite trips.
        /// </summary>
        IEnumerable<TripModel> GetFavouriteTrips();

        /// <summary>
        /// Get all Trips by a particular vehicle type, for a financial year.
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="financialYear"></param>
        /// <param name="vehicleInclusion"></param>
        /// <param name="completionInclusion"></param>
        /// <returns></returns>
        IEnumerable<TripModel> GetAllTripsByVehicleType(Guid vehicleId, int financialYear, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All);
        
        /// <summary>
        /// Returns the trips that are to be used for Non-deductible expense calculation
        /// </summary>
        /// <param name="financialYear"></param>
        /// <returns></returns>
        IEnumerable<TripModel> GetNonDeductibleTrips(int financialYear);

        /// <summary>
        /// Returns the trips that contain a free form address
        /// </summary>
        /// <returns></returns>
        IEnumerable<TripModel> GetInvalidAddressTrips();
    }
}

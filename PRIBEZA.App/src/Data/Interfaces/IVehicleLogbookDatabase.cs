using PRIBEZA.App.Models.Deductions;
using System;
using System.Collections.Generic;
using PRIBEZA.App.Models;
using static PRIBEZA.App.Models.Deductions.VehicleLogbookModel;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// What filters will be applied in certain queries, e.g. Vehicle Usage
    /// </summary>
    public enum VehicleInclusion
    {
        /// <summary>
        /// Only use vehicles that you own, lease or hire-purchase. Exclude 'someone else owns or leases'. E.g. Fuel data task, Store a Receipt for a vehicle.
        /// </summary>
        CarsIOwnLeaseOrHirePurchase,
        /// <summary>
        /// Indiscriminately use vehicles
        /// </summary>
        AllOtherVehicles
    }

    /// <summary>
    /// Which logbook use types will be applied in certain queries
    /// </summary>
    public enum UseInclusion
    {
        /// <summary>
        /// Only use work use logbooks
        /// </summary>
        WorkUse,
        /// <summary>
        /// Only use self ed use logbooks
        /// </summary>
        SelfEducationUse,
        /// <summary>
        /// Use work and self ed use logbooks
        /// </summary>
        BusinessUse
    }

    /// <summary>
    /// Interface for VehicleLogbookModel database operations
    /// </summary>
    /// <seealso cref="IBaseDatabaseAccessor{VehicleLogbookModel, Guid}" />
    public interface IVehicleLogbookDatabase : IBaseDatabaseAccessor<VehicleLogbookModel, Guid>
    {
        /// <summary>
        /// Gets all Logbooks for specified financial year.
        /// </summary>
        /// <param name="financialYear">Financial year</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<VehicleLogbookModel> GetVehicleLogbooks(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the vehicle logbooks for vehicle.
        /// </summary>
        /// <param name="vehicleId">Id to filter on</param>
        IEnumerable<VehicleLogbookModel> GetVehicleLogbooksForVehicle(Guid vehicleId);

        /// <summary>
        /// Gets the vehicle logbooks for logbook.
        /// </summary>
        /// <param name="vehicleId">Id to filter on</param>
        /// <param name="financialYear">Financial year to filter by</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<VehicleLogbookModel> GetVehicleLogbooksForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the open and future logbooks by vehicle id.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="financialYear">The financial year.</param>
        IEnumerable<VehicleLogbookModel> GetOpenAndFutureLogbooksByVehicleId(Guid vehicleId, int financialYear);

        /// <summary>
        /// Gets the close logbooks by type and vehicle.
        /// </summary>
        /// <param name="logbookType">Type of the logbook.</param>
        /// <param name="vehicleId">The vehicle id.</param>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<VehicleLogbookModel> GetClosedLogbooksByTypeAndVehicle(LogbookType logbookType, Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the self education use vehicle logbooks for vehicle.
        /// </summary>
        /// <param name="vehicleId">Id to filter on</param>
        /// <param name="financialYear">The financial year.</param>
        IEnumerable<VehicleLogbookModel> GetSelfEducationVehicleLogbooks(Guid vehicleId, int financialYear);

        /// <summary>
        /// Gets the work use vehicle logbooks for vehicle.
        /// </summary>
        /// <param name="vehicleId">Id to filter on</param>
        /// <param name="financialYear">The financial year.</param>
        IEnumerable<VehicleLogbookModel> GetWorkUseVehicleLogbooks(Guid vehicleId, int financialYear);

        /// <summary>
        /// Gets the vehicle ids with percentage only with use logbooks.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="workUse">if set to <c>true</c> [work use].</param>
        /// <param name="SelfEdUse">if set to <c>true</c> [self ed use].</param>
        /// <param name="inclusion">The completion inclusion.</param>
        IEnumerable<QueryResult<Guid>> GetVehicleIdsWithPercentageOnlyWithUseLogbooks(int financialYear, bool workUse, bool SelfEdUse, CompletionInclusion inclusion = CompletionInclusion.All);
        
        /// <summary>
        /// Counts the business use logbooks.
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        int CountBusinessUseLogbooks(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Counts the vehicle logbooks for vehicle.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="financialYear">The financial year.</param>
        int CountVehicleLogbooksForVehicle(Guid vehicleId, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the financial years.
        /// </summary>
        IEnumerable<int> GetFinancialYears(CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Counts the logbooks for the financial year
        /// </summary>
        /// <param name="financialYear"></param>
        /// <returns></returns>
        int CountLogbooks(int financialYear);

        /// <summary>
        /// Queries database for all logbooks
        /// </summary>
        /// <param name="financialYear">The financial year.</param>
        IEnumerable<VehicleLogbookModel> GetAllLogbooks(int financialYear);

        /// <summary>
        /// Gets the vehicle ids with self education logbook with percentages
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="inclusion"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<Guid>> GetVehicleIdsWithSelfEducationLogbooks(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the vehicle ids with with work use logbook with percentages
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="inclusion"></param>
        /// <returns></returns>
        IEnumerable<QueryResult<Guid>> GetVehicleIdsWithWorkUseLogbooks(int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the latest vehicle logbook for a vehicle and for a given trip type
        /// </summary>
        /// <param name="vehicleId"></param>
        /// <param name="financialYear"></param>
        IEnumerable<VehicleLogbookModel> GetLastestClosedTripTypeLogbook(Guid vehicleId, int financialYear);

        /// <summary>
        /// Gets the open logbook by vehicle identifier.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        IEnumerable<VehicleLogbookModel> GetOpenLogbook(Guid vehicleId);

        /// <summary>
        /// Deletes the vehicle logbooks for vehicle.
        /// </summary>
        /// <param name="vehicleId">The vehicle unique identifier.</param>
        /// <param name="inclusion">The completion inclusion.</param>
        int DeleteVehicleLogbooksForVehicle(Guid vehicleId, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Gets the first logbook with start date in a financial year.
        /// </summary>
        /// <param name="vehicleId">The vehicle id</param>
        /// <param name="financialYear">The financial year.</param>
        VehicleLogbookModel GetFirstLogbookWithStartDateInAFinancialYear(Guid vehicleId, int financialYear);
        
        /// <summary>
        /// Returns the logbooks within the given financial years
        /// </summary>
        /// <param name="financialYears"></param>
        /// <returns></returns>
        IEnumerable<VehicleLogbookModel> GetLogbooksForFinanicalYears(List<int> financialYears);
        
        /// <summary>
        /// Returns a count of number of logbooks for a trip type
        /// </summary>
        /// <param name="tripType"></param>
        /// <param name="financialYear"></param>
        /// <param name="inclusion"></param>
        /// <returns></returns>
        int CountLogbooksByTripType(TripModel.TripUseType tripType, int financialYear, CompletionInclusion inclusion = CompletionInclusion.All);

        /// <summary>
        /// Returns the count by vehicle type for latest logbooks operting for a trip type
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="useInclusion"></param>
        /// <param name="vehicleInclusion"></param>
        /// <param name="completionInclusion"></param>
        /// <returns></returns>
        int CountLatestLogbooksForVehicleTypeWithUsePercentage(int financialYear, UseInclusion useInclusion, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All);

        /// <summary>
        /// Returns the latest logbooks by vehicle type for a trip type
        /// </summary>
        /// <param name="financialYear"></param>
        /// <param name="useInclusion"></param>
        /// <param name="vehicleInclusion"></param>
        /// <param name="completionInclusion"></param>
        /// <returns></returns>
        IEnumerable<VehicleLogbookModel> GetLatestLogbooksForVehicleTypeWithUsePercentage(int financialYear, UseInclusion useInclusion, VehicleInclusion vehicleInclusion, CompletionInclusion completionInclusion = CompletionInclusion.All);
    }
}

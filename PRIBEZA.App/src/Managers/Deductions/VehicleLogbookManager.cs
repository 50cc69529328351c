using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the vehicle logbooks. A logbook with no finish date is open; the year
    /// queries cover the logbooks that can apply to the financial year.
    /// </summary>
    public class VehicleLogbookManager : RecordManager<IVehicleLogbookDatabase, VehicleLogbookModel>
    {
        static VehicleLogbookManager _instance;

        private VehicleLogbookManager()
        {
        }

        public static VehicleLogbookManager Instance => _instance ??= new VehicleLogbookManager();

        #region Records

        public VehicleLogbookModel GetVehicleLogbook(Guid id) => Database.SelectSingleRow(id);

        public Guid SaveVehicleLogbook(VehicleLogbookModel logbook) => Save(logbook);

        public int DeleteLogbook(VehicleLogbookModel logbook) => Delete(logbook);

        /// <summary>
        /// Works out the closed logbook's use percentages from its odometer trips over the distance
        /// it covers, saves and returns it; null when it is not found.
        /// </summary>
        public VehicleLogbookModel CalculateAndUpdateClosedLogbook(Guid logbookId)
        {
            var logbook = GetVehicleLogbook(logbookId);
            if (logbook == null)
            {
                return null;
            }

            var distance = logbook.EndOdometer.GetValueOrDefault() - logbook.StartOdometer.GetValueOrDefault();
            decimal Percentage(TripModel.TripUseType type) =>
                distance > 0 ? Math.Round(TripManager.Instance.GetTotalTripTypeDistanceForLogbook(logbookId, type) / distance * 100, 2) : 0;

            logbook.WorkUsePercentage = Percentage(TripModel.TripUseType.Work);
            logbook.SelfEducationPercentage = Percentage(TripModel.TripUseType.SelfEducation);
            logbook.BusinessPercentage = Percentage(TripModel.TripUseType.SoleTrader);
            logbook.WorkTripsFlag = logbook.WorkUsePercentage > 0;
            logbook.SelfEducationTripsFlag = logbook.SelfEducationPercentage > 0;
            logbook.BusinessTripsFlag = logbook.BusinessPercentage > 0;
            SaveVehicleLogbook(logbook);
            return logbook;
        }

        #endregion

        #region Queries

        /// <summary>
        /// The vehicle's open logbook; null when none is open.
        /// </summary>
        public VehicleLogbookModel GetOpenLogbook(Guid vehicleId) => Database.GetOpenLogbook(vehicleId).FirstOrDefault();

        public IEnumerable<VehicleLogbookModel> GetOpenLogbooks(int financialYear) => Database.GetVehicleLogbooks(financialYear, CompletionInclusion.Incomplete).ToList();

        public IEnumerable<VehicleLogbookModel> GetClosedLogbooks(int financialYear) => Database.GetVehicleLogbooks(financialYear, CompletionInclusion.Complete).ToList();

        /// <summary>
        /// The vehicle's closed logbook that finished last among those that apply to the year.
        /// </summary>
        public VehicleLogbookModel GetLatestClosedLogbookByVehicle(Guid vehicleId, int financialYear) =>
            Database.GetVehicleLogbooksForVehicle(vehicleId, financialYear, CompletionInclusion.Complete).FirstOrDefault();

        /// <summary>
        /// The vehicle's latest odometer logbook that applies to the year.
        /// </summary>
        public VehicleLogbookModel GetLastestClosedTripTypeLogbook(Guid vehicleId, int financialYear) =>
            Database.GetLastestClosedTripTypeLogbook(vehicleId, financialYear).FirstOrDefault();

        public IEnumerable<VehicleLogbookModel> GetLatestClosedLogbooksForVehicleTypeWithUsePercentage(int financialYear, UseInclusion useInclusion, VehicleInclusion vehicleInclusion) =>
            Database.GetLatestLogbooksForVehicleTypeWithUsePercentage(financialYear, useInclusion, vehicleInclusion, CompletionInclusion.Complete).ToList();

        public int CountClosedLogbooksByVehicle(Guid vehicleId) => Database.GetVehicleLogbooksForVehicle(vehicleId).Count(x => x.LogbookFinishDate != null);

        /// <summary>
        /// Every logbook of the vehicle, the open one first.
        /// </summary>
        public IEnumerable<VehicleLogbookModel> GetVehicleLogbooks(Guid vehicleId) =>
            Database.GetVehicleLogbooksForVehicle(vehicleId).OrderBy(x => x.LogbookFinishDate.HasValue).ThenByDescending(x => x.LogbookStartDate).ToList();

        #endregion
    }
}

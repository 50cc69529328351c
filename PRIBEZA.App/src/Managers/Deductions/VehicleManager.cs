using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// Reads and writes the user's vehicles, and holds the cents-per-kilometre distance rule.
    /// </summary>
    public class VehicleManager : RecordManager<IVehicleDatabase, VehicleModel>
    {
        static VehicleManager _instance;

        private VehicleManager()
        {
        }

        public static VehicleManager Instance => _instance ??= new VehicleManager();

        /// <summary>
        /// Every vehicle, in the order they were added.
        /// </summary>
        public IEnumerable<VehicleModel> GetAllVehicles() => Database.SelectAllRows().OrderBy(x => x.VehicleAddedDate).ToList();

        public int GetAllVehiclesCount() => Database.CountAllRows();

        public VehicleModel GetVehicle(Guid id) => Database.SelectSingleRow(id);

        /// <summary>
        /// Saves the vehicle; one not yet added is added now.
        /// </summary>
        public Guid SaveVehicle(VehicleModel vehicle)
        {
            if (vehicle.VehicleAddedDate == default)
            {
                vehicle.VehicleAddedDate = DateUtilities.DateTime.Now;
            }

            return Save(vehicle);
        }

        /// <summary>
        /// True when a claimable vehicle's deductible distance in the financial year, the given
        /// distance included and the given trips left out, is over the distance the
        /// cents-per-kilometre method can claim.
        /// </summary>
        public bool HasVehicleReachedClaimableCentsPerKmThreshold(VehicleModel vehicle, int financialYear, decimal distance, IEnumerable<Guid> tripsToIgnore = null)
        {
            if (vehicle == null || !vehicle.IsClaimableVehicle())
            {
                return false;
            }

            var storedDistance = TripManager.Instance.SumDeductibleTripsDistanceForVehicle(vehicle.PK, financialYear, tripsToIgnore);
            return storedDistance + distance > Values.Deductions.CentsPerKilometreClaimableThreshold;
        }
    }
}

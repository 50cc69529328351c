using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// A vehicle row in the user database (table VehicleModel).
    /// </summary>
    public class VehicleModel : IRecordModel
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public string VehicleRegistration { get; set; }

        public VehicleOwnership VehicleOwnership { get; set; }

        public VehicleCapacity VehicleCapacity { get; set; }

        public VehicleEngine VehicleEngine { get; set; }

        public DateTime VehicleAddedDate { get; set; }

        public DateTime VehiclePurchaseDate { get; set; }

        public decimal? VehiclePurchaseOdometer { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        /// True for a car the user owns, leases or hire-purchases, the vehicles whose car expenses
        /// can be claimed.
        /// </summary>
        public bool IsClaimableVehicle()
        {
            return VehicleOwnership == VehicleOwnership.OwnLeaseOrHirePurchase && VehicleCapacity == VehicleCapacity.Car;
        }
    }
}

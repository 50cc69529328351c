using System;
using System.Collections.Generic;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Data.Interfaces
{
    /// <summary>
    /// Vehicel Database interface
    /// </summary>
    /// <seealso cref="IBaseDatabaseAccessor{VehicleModel, Guid}" />
    public interface IVehicleDatabase : IBaseDatabaseAccessor<VehicleModel, Guid>
    {
        /// <summary>
        /// Filters the vehicles by their logbok status
        /// </summary>
        /// <param name="types"></param>
        /// <param name="financialYear"></param>
        /// <param name="vehicleInclusion"></param>
        /// <returns></returns>
        IEnumerable<VehicleModel> GetVehiclesWithoutClosedLogbookForDeductionTypes(List<DeductionType> types, int financialYear, VehicleInclusion vehicleInclusion);
    }
}

using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// The vehicles the vehicle service collated.
    /// </summary>
    public class VehicleServiceResponseModel
    {
        /// <summary>
        /// The vehicles, in the order they are listed.
        /// </summary>
        public List<VehicleModel> Vehicles { get; set; } = new List<VehicleModel>();
    }
}

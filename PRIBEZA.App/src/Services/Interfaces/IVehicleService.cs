/*
 * Collates vehicles from one request model into one response model, in either ordered or unordered
 * form.
 */
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IVehicleService
    {
        VehicleServiceResponseModel GetOrderedCollatedVehicles(VehicleServiceRequestModel request);

        VehicleServiceResponseModel GetCollatedVehicles(VehicleServiceRequestModel request);
    }
}

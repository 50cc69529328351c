/*
 * Calculates directions between two places, given either as coordinates or as location strings,
 * each tagged with a LocationType.
 */
using PRIBEZA.App.Models;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IDirectionsService
    {
        /// <summary>
        /// Latitude comes before longitude for both the start and the end point.
        /// </summary>
        Task<DirectionsResult> CalculateDirections(
            double startLocationLatitude,
            double startLocationLongitude,
            double endLocationLatitude,
            double endLocationLongitude);

        /// <summary>
        /// Start and end each carry their own LocationType, so the two may be given in different
        /// forms.
        /// </summary>
        Task<DirectionsResult> CalculateDirections(
            string startLocation,
            LocationType startLocationType,
            string endLocation,
            LocationType endLocationType);
    }
}

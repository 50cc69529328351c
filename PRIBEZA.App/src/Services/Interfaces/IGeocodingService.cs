/*
 * Turns a latitude and a longitude into a reverse geocoding result, asynchronously.
 */
using PRIBEZA.App.Models;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IGeocodingService
    {
        Task<ReverseGeocodingResult> ReverseGeocode(double latitude, double longitude);
    }
}

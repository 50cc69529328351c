/*
 * Adds address predictions to geocoding and directions, and gives Initialise a parent
 * Xamarin.Forms layout.
 */
using PRIBEZA.App.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IGoogleMapsApiService : IGeocodingService, IDirectionsService
    {
        void Initialise(Layout<View> parent);

        Task<AddressPredictionsResult> GetAddressPredictions(string input);
    }
}

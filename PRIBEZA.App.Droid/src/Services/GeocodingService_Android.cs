/*
 * Reverse-geocodes coordinates on Android by forwarding them unchanged to the shared Google Maps
 * API helper, cast to the geocoding interface, and returning its task.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Droid.Services
{
	public class GeocodingService_Android : IGeocodingService
	{
		public Task<ReverseGeocodingResult> ReverseGeocode(double latitude, double longitude)
		{
			// Use the Google Maps API
			return ((IGeocodingService)ServiceUtilities.GoogleMapsApi).ReverseGeocode(latitude, longitude);
		}
	}
}

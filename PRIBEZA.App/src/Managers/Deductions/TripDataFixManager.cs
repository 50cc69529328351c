/*
 * Fills in missing start and end addresses on stored trips by reverse geocoding their saved
 * coordinates through GoogleMapsApi. FixInvalidAddressTrips fetches the trips from TripManager and
 * awaits FixAddresses for one trip at a time while a connection is available. FixAddresses changes
 * the trip in place and saves it only if a side changed.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Essentials;

namespace PRIBEZA.App.Managers.Deductions
{
    public class TripDataFixManager
    {
        #region Members

        /// <summary>
        /// Milliseconds awaited before each of the two address checks, so every trip takes at least
        /// 6 seconds even when nothing needs geocoding.
        /// </summary>
        private const int DELAY = 3000;

        #endregion

        #region Public method

        public static async Task FixInvalidAddressTrips()
        {
            try
            {
                var trips = TripManager.Instance.GetInvalidAddressTrips();

                foreach (var trip in trips)
                {
                    // Connectivity is rechecked for each trip, and an offline trip is skipped. An
                    // exception ends the loop, so later trips wait for the next call.
                    if (HttpUtilities.IsConnected())
                        await FixAddresses(trip);
                }
            }
            catch (System.Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        #endregion

        #region Private methods

        private static async Task FixAddresses(TripModel trip)
        {
            var hasUpdatedStartAddress = false;
            var hasUpdatedEndAddress = false;

            await Task.Delay(DELAY);

            // Geocodes only when the address is empty and both coordinates are present. A non-OK
            // status leaves this side unchanged.
            if (trip.StartLocation.IsNullOrEmpty() && !trip.StartLatitude.IsNullOrEmpty() && !trip.StartLongtitude.IsNullOrEmpty())
            {
                var startLocationResponse = await GoogleMapsApi.ReverseGeocode(trip.StartLatitude.StringToDouble(), trip.StartLongtitude.StringToDouble());

                if (startLocationResponse.Status == ReverseGeocodingStatus.OK)
                {
                    // Newlines become spaces and U+200E marks are dropped, giving a single-line
                    // address.
                    trip.StartLocation = startLocationResponse.Address.Replace("\n", " ").Replace("\u200E", "");
                    trip.StartLocationPlaceId = startLocationResponse.Id;

                    // With the coordinates cleared, the condition above fails for this side, so it
                    // is not geocoded again.
                    trip.StartLatitude = string.Empty;
                    trip.StartLongtitude = string.Empty;

                    hasUpdatedStartAddress = true;
                }
            }

            await Task.Delay(DELAY);

            if (trip.EndLocation.IsNullOrEmpty() && !trip.EndLatitude.IsNullOrEmpty() && !trip.EndLongtitude.IsNullOrEmpty())
            {
                var endLocationResponse = await GoogleMapsApi.ReverseGeocode(trip.EndLatitude.StringToDouble(), trip.EndLongtitude.StringToDouble());

                if (endLocationResponse.Status == ReverseGeocodingStatus.OK)
                {
                    trip.EndLocation = endLocationResponse.Address.Replace("\n", " ").Replace("\u200E", "");
                    trip.EndLocationPlaceId = endLocationResponse.Id;

                    trip.EndLatitude = string.Empty;
                    trip.EndLongtitude = string.Empty;

                    hasUpdatedEndAddress = true;
                }
            }

            if (hasUpdatedStartAddress || hasUpdatedEndAddress)
                TripManager.Instance.SaveTrip(trip);
        }

        #endregion
    }
}

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Views.Deductions.Trip;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Navigation shared by the deductions screens.
    /// </summary>
    public static class DeductionUtility
    {
        /// <summary>
        /// Opens the saved trip the item names, passing on its completion handler.
        /// </summary>
        public static async Task NavigateToTrip(TripListItemModel item)
        {
            var trip = TripManager.Instance.GetTrip(item.TripID.GetValueOrDefault());
            if (trip == null)
            {
                return;
            }

            trip.DataChangedCompletionHandler = item.DataChangedCompletionHandler;
            await NavigateToTrip(trip);
        }

        /// <summary>
        /// Opens the trip in the screen of the way it was recorded: GPS trips in the GPS details,
        /// others in the point to point editor.
        /// </summary>
        public static async Task NavigateToTrip(TripModel trip)
        {
            if (trip.TripTrackingMethod == TripModel.TrackingMethod.GPS)
            {
                await AppNavigation.PushPage(new GPSDetailsView(trip));
            }
            else
            {
                await AppNavigation.PushPage(new PointToPointView(trip));
            }
        }
    }
}

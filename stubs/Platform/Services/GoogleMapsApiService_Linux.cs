// Stands in for PRIBEZA.App.Droid's GoogleMapsApiService_Android and GeocodingService_Android
// (Google Maps in a web view): places come from a small list, routes are straight lines between two
// points.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Address search, reverse geocoding and directions without a map service.
    /// </summary>
    public class GoogleMapsApiService_Linux : IGoogleMapsApiService
    {
        /// <summary>
        /// The places the device knows: id, address, latitude, longitude.
        /// </summary>
        private static readonly (string Id, string Address, double Latitude, double Longitude)[] _places =
        {
            ("place-1", "1 Treasury Place, Parkes ACT 2600", -35.3005, 149.1300),
            ("place-2", "10 Marcus Clarke Street, Canberra ACT 2601", -35.2790, 149.1260),
            ("place-3", "100 George Street, Sydney NSW 2000", -33.8600, 151.2080),
            ("place-4", "200 Collins Street, Melbourne VIC 3000", -37.8150, 144.9670),
            ("place-5", "50 Queen Street, Brisbane QLD 4000", -27.4690, 153.0260),
            ("place-6", "25 Hay Street, Perth WA 6000", -31.9540, 115.8570),
        };

        public void Initialise(Layout<View> parent)
        {
        }

        /// <summary>
        /// The places whose address contains the input.
        /// </summary>
        public Task<AddressPredictionsResult> GetAddressPredictions(string input)
        {
            // Predictions come only from the six fixed places, by plain substring match, with no
            // request to Google's Places service. Blank input gives NotFound with an empty list.
            var predictions = _places.Where(x => !string.IsNullOrWhiteSpace(input) && x.Address.IndexOf(input.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
                                     .Select(x => new AddressPrediction(x.Id, x.Address))
                                     .ToList();
            return Task.FromResult(new AddressPredictionsResult(DateTime.Now, predictions, predictions.Count > 0 ? AddressPredictionsStatus.OK : AddressPredictionsStatus.NotFound));
        }

        /// <summary>
        /// The nearest known place within 5 km.
        /// </summary>
        public Task<ReverseGeocodingResult> ReverseGeocode(double latitude, double longitude)
        {
            var nearest = _places.OrderBy(x => Distance(latitude, longitude, x.Latitude, x.Longitude)).First();
            return Task.FromResult(Distance(latitude, longitude, nearest.Latitude, nearest.Longitude) <= 5000
                ? new ReverseGeocodingResult(nearest.Id, nearest.Address, ReverseGeocodingStatus.OK)
                : new ReverseGeocodingResult(ReverseGeocodingStatus.NotFound));
        }

        /// <summary>
        /// Directions here are the two end points joined by a straight line, measured along the
        /// great circle, not a road route from Google's Directions service.
        /// </summary>
        public Task<DirectionsResult> CalculateDirections(double startLocationLatitude, double startLocationLongitude, double endLocationLatitude, double endLocationLongitude) =>
            Task.FromResult(Route(new Location { Latitude = startLocationLatitude, Longitude = startLocationLongitude }, new Location { Latitude = endLocationLatitude, Longitude = endLocationLongitude }));

        public Task<DirectionsResult> CalculateDirections(string startLocation, LocationType startLocationType, string endLocation, LocationType endLocationType)
        {
            var start = Find(startLocation, startLocationType);
            var end = Find(endLocation, endLocationType);
            return Task.FromResult(start == null || end == null ? new DirectionsResult(DirectionsStatus.NotFound) : Route(start, end));
        }

        /// <summary>
        /// The straight line from start to end, its length in metres.
        /// </summary>
        private static DirectionsResult Route(Location start, Location end) =>
            new DirectionsResult(new[] { start, end }, Distance(start.Latitude, start.Longitude, end.Latitude, end.Longitude), DirectionsStatus.OK);

        /// <summary>
        /// A place by id, by address, or coordinates given as "latitude,longitude".
        /// </summary>
        private static Location Find(string value, LocationType type)
        {
            if (type == LocationType.Coordinates)
            {
                var parts = value?.Split(',');
                return parts?.Length == 2
                    && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                    && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude)
                    ? new Location { Latitude = latitude, Longitude = longitude }
                    : null;
            }
            var place = _places.FirstOrDefault(x => string.Equals(type == LocationType.Id ? x.Id : x.Address, value?.Trim(), StringComparison.OrdinalIgnoreCase));
            return place.Id == null ? null : new Location { Latitude = place.Latitude, Longitude = place.Longitude };
        }

        /// <summary>
        /// The great-circle distance in metres.
        /// </summary>
        private static double Distance(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Radians(latitude2 - latitude1) / 2), 2)
                + Math.Cos(Radians(latitude1)) * Math.Cos(Radians(latitude2)) * Math.Pow(Math.Sin(Radians(longitude2 - longitude1) / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
        }
    }
}

/*
 * Converts JSON replies from the Google Maps place autocomplete, reverse geocoding and directions
 * services into the app's result models. Each converter deserializes with Json.NET. OK with data
 * becomes an OK result, OK with nothing or an explicit no-results status becomes NotFound, and
 * anything else, including a null reply or any exception, becomes Failed after logging. Directions
 * also decodes the route's encoded overview polyline through DecodePolyline.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.GoogleMaps;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PRIBEZA.App.Utilities
{
    public static class GoogleMapsUtilities
    {
        /// <summary>
        /// requestedAt is carried into every result, Failed included. OK with a null or empty
        /// prediction list counts as NotFound, the same as the NotFound and ZeroResults statuses.
        /// </summary>
        public static AddressPredictionsResult DeserializeAndConvertPlacePredictionsResult(DateTime requestedAt, string data)
        {
            try
            {
                var callback = JsonConvert.DeserializeObject<PlacePredictionsCallback>(data);
                if (callback != null)
                {
                    if (callback.Status == PlacesServiceStatus.OK)
                    {
                        if (callback.Result != null && callback.Result.Any())
                        {
                            var placePredictions = callback.Result.Select(x => new AddressPrediction(x.PlaceId, x.Description));
                            return new AddressPredictionsResult(requestedAt, placePredictions, AddressPredictionsStatus.OK);
                        }

                        return new AddressPredictionsResult(requestedAt, AddressPredictionsStatus.NotFound);
                    }

                    if (callback.Status == PlacesServiceStatus.NotFound || callback.Status == PlacesServiceStatus.ZeroResults)
                    {
                        return new AddressPredictionsResult(requestedAt, AddressPredictionsStatus.NotFound);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return new AddressPredictionsResult(requestedAt, AddressPredictionsStatus.Failed);
        }

        public static ReverseGeocodingResult DeserializeAndConvertReverseGeocodingResult(string data)
        {
            try
            {
                var callback = JsonConvert.DeserializeObject<GeocodingCallback>(data);
                if (callback != null)
                {
                    if (callback.Status == GeocoderStatus.OK)
                    {
                        // Only the first geocoding result is used; a null or empty list under OK
                        // gives NotFound.
                        var result = callback.Results?.FirstOrDefault();
                        if(result != null)
                        {
                            return new ReverseGeocodingResult(result.PlaceId, result.FormattedAddress, ReverseGeocodingStatus.OK);
                        }

                        return new ReverseGeocodingResult(ReverseGeocodingStatus.NotFound);
                    }

                    if (callback.Status == GeocoderStatus.ZeroResults)
                        return new ReverseGeocodingResult(ReverseGeocodingStatus.NotFound);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            return new ReverseGeocodingResult(ReverseGeocodingStatus.Failed);
        }

        public static Models.DirectionsResult DeserializeAndConvertDirectionsResult(string data)
        {
            try
            {
                var callback = JsonConvert.DeserializeObject<DirectionsCallback>(data);
                if (callback != null)
                {
                    if (callback.Status == Models.GoogleMaps.DirectionsStatus.OK)
                    {
                        // Only the first route is used; a missing result or route list under OK
                        // gives NotFound.
                        var route = callback.Result?.Routes?.FirstOrDefault();
                        if (route != null)
                        {
                            // DecodePolyline is an iterator, so it is enumerated here to run its
                            // blank check and its decoding inside this try.
                            var polyline = DecodePolyline(route.OverviewPolyline).ToList();
                            // Total distance is the sum of every leg's distance value; a null leg
                            // list throws and ends as Failed.
                            var totalDistance = route.Legs.Sum(x => x.Distance.Value);
                            return new Models.DirectionsResult(polyline, totalDistance, Models.DirectionsStatus.OK);
                        }

                        return new Models.DirectionsResult(Models.DirectionsStatus.NotFound);
                    }

                    if (callback.Status == Models.GoogleMaps.DirectionsStatus.NotFound || callback.Status == Models.GoogleMaps.DirectionsStatus.ZeroResults)
                    {
                        return new Models.DirectionsResult(Models.DirectionsStatus.NotFound);
                    }
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
            return new Models.DirectionsResult(Models.DirectionsStatus.Failed);
        }

        /// <summary>
        /// Decodes the encoded polyline format. Each coordinate is a delta from the previous point,
        /// split into 5-bit chunks stored as characters offset by 63, with 0x20 marking that
        /// another chunk follows. Latitude and longitude are summed as integers and divided by 1e5.
        /// A blank string throws ArgumentNullException.
        /// </summary>
        private static IEnumerable<Location> DecodePolyline(string polyline)
        {
            if (string.IsNullOrWhiteSpace(polyline))
            {
                throw new ArgumentNullException();
            }

            var polylineChars = polyline.ToCharArray();
            var index = 0;

            var currentLat = 0;
            var currentLng = 0;

            while (index < polylineChars.Length)
            {
                int resultBits;
                var sum = 0;
                var shifter = 0;

                do
                {
                    // Example: '@' is 64, giving chunk 1 with no continuation bit, so sum is 1.
                    resultBits = polylineChars[index++] - 63;
                    sum |= (resultBits & 0x1f) << shifter;
                    shifter += 5;
                } while (resultBits >= 0x20 && index < polylineChars.Length);

                // A latitude that uses up the last character has no longitude, so decoding stops
                // without yielding it.
                if (index >= polylineChars.Length)
                    break;

                // Sign decoding: an odd sum is negative, ~(sum >> 1), and an even sum is sum >> 1.
                // Sum 1 gives -1 and sum 2 ('A') gives +1, so "@?" yields one point at latitude
                // -0.00001, longitude 0.
                currentLat += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;
                sum = 0;
                shifter = 0;

                do
                {
                    resultBits = polylineChars[index++] - 63;
                    sum |= (resultBits & 0x1f) << shifter;
                    shifter += 5;
                } while (resultBits >= 0x20 && index < polylineChars.Length);

                // Input that ends while the continuation bit is still set also stops decoding
                // without a point.
                if (index >= polylineChars.Length && resultBits >= 0x20)
                    break;

                currentLng += (sum & 1) == 1 ? ~(sum >> 1) : sum >> 1;

                yield return new Location
                {
                    Latitude = Convert.ToDouble(currentLat) / 1e5,
                    Longitude = Convert.ToDouble(currentLng) / 1e5
                };
            }
        }
    }
}

/*
 * Computes the great-circle distance in meters between two latitude/longitude points given in
 * degrees, using the spherical law of cosines.
 */
using PRIBEZA.App.Services;
using System;

namespace PRIBEZA.App.Utilities
{
    public class LocationUtilities
    {
        public static double CalculateDistance(double startLocationLatitude,
            double startLocationLongitude,
            double endLocationLatitude,
            double endLocationLongitude)
        {
            try
            {
                // Identical points return exactly 0 without any trigonometry.
                if (startLocationLatitude == endLocationLatitude &&
                    startLocationLongitude == endLocationLongitude)
                {
                    return 0;
                }

                var degreesToRadians = Math.PI / 180;

                // Both lats converted to radians.
                var radStartLat = startLocationLatitude * degreesToRadians;
                var radEndLat = endLocationLatitude * degreesToRadians;

                var theta = startLocationLongitude - endLocationLongitude;
                var radTheta = theta * degreesToRadians;

                var dist = Math.Acos(Math.Sin(radStartLat) * Math.Sin(radEndLat) +
                                     Math.Cos(radStartLat) * Math.Cos(radEndLat) * Math.Cos(radTheta));

                // The angle in degrees times 60 and 1.1515 gives miles, then 1.609344 gives
                // kilometers and 1000 gives meters. Example: (0,0) to (1,0) is 1 degree, 69.09
                // miles, about 111.19 km, returned as about 111190 m.
                var distInDegrees = Math.Abs(dist / degreesToRadians);

                // statuate miles.
                var result = distInDegrees * 60 * 1.1515;

                // convert to kilometers.
                result *= 1.609344;

                // convert to meters.
                return result * 1000;
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return 0;
            }
        }
    }
}

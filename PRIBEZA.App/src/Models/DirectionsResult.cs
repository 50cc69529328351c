using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// The route found between two places.
    /// </summary>
    public class DirectionsResult
    {
        /// <summary>
        /// Creates a result with no route.
        /// </summary>
        public DirectionsResult(DirectionsStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Creates a result for the route's points and its distance in metres.
        /// </summary>
        public DirectionsResult(IEnumerable<Location> locations, double distance, DirectionsStatus status)
        {
            Locations = locations?.ToList() ?? new List<Location>();
            Distance = distance;
            Status = status;
        }

        /// <summary>
        /// The points along the route.
        /// </summary>
        public List<Location> Locations { get; } = new List<Location>();

        /// <summary>
        /// The route's distance, in metres.
        /// </summary>
        public double Distance { get; }

        /// <summary>
        /// Whether a route was found.
        /// </summary>
        public DirectionsStatus Status { get; }
    }
}

using System.Collections.Generic;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// Points to add to a tracked route, with the distance they add.
    /// </summary>
    public class Locations
    {
        /// <summary>
        /// The distance the points add, in metres.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// The points, in order.
        /// </summary>
        public List<Location> Values { get; set; } = new List<Location>();
    }
}

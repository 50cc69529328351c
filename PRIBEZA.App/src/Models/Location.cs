namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A position reading.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// The latitude, in degrees.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// The longitude, in degrees.
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// The accuracy radius, in metres; null when unknown.
        /// </summary>
        public double? Accuracy { get; set; }
    }
}

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// The address found for a position.
    /// </summary>
    public class ReverseGeocodingResult
    {
        /// <summary>
        /// Creates a result with no address.
        /// </summary>
        public ReverseGeocodingResult(ReverseGeocodingStatus status)
        {
            Status = status;
        }

        /// <summary>
        /// Creates a result for the place's id and address.
        /// </summary>
        public ReverseGeocodingResult(string id, string address, ReverseGeocodingStatus status)
        {
            Id = id;
            Address = address;
            Status = status;
        }

        /// <summary>
        /// The place id.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// The formatted address.
        /// </summary>
        public string Address { get; }

        /// <summary>
        /// Whether an address was found.
        /// </summary>
        public ReverseGeocodingStatus Status { get; }
    }
}

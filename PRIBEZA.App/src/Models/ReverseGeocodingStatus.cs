/*
 * Three reverse geocoding outcomes: OK, NotFound and Failed, numbered 0 to 2.
 */
namespace PRIBEZA.App.Models
{
    public enum ReverseGeocodingStatus
    {
        OK,
        NotFound,
        Failed
    }
}

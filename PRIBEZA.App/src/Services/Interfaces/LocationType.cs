/*
 * Ways a location is identified; Id is the zero default.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public enum LocationType
    {
        Id,
        Address,
        Coordinates
    }
}

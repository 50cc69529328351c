/*
 * Enum of location accuracy levels. Default is 0, then None through Good take the values 1 to 4.
 */
namespace PRIBEZA.App.Common
{
    public enum LocationAccuracy
    {
        Default,
        None,
        Poor,
        Fair,
        Good
    }
}

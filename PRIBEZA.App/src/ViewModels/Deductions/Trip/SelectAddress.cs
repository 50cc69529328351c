/*
 * Which trip address is being chosen; Start is the zero default.
 */
namespace PRIBEZA.App.ViewModels.Deductions.Trip
{
    public enum SelectAddress
    {
        Start,
        Destination
    }
}

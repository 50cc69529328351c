/*
 * Lets a popup report whether it is currently navigating.
 */
namespace PRIBEZA.App.Contracts
{
    public interface IPopup
    {
        bool IsNavigating { get; }
    }
}

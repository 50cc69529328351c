/*
 * Lets a type report whether it can navigate back.
 */
namespace PRIBEZA.App.Contracts
{
    public interface INavigationProperties
    {
        bool CanNavigateBack { get; }
    }
}

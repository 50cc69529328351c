/*
 * Single-method contract for clearing all quick actions at once.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public interface IQuickActionService
    {
        void ClearAllQuickActions();
    }
}

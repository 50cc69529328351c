/*
 * Contract for async data loading that returns a bool, where the retry command defaults to null
 * and the options to None.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace PRIBEZA.App.Contracts
{
    public interface IDataInitialisation
    {
        Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None);

        bool DataStale { get; }

        bool WillDisplayLoadingOverlay { get; }
    }
}

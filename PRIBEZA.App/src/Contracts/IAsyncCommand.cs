/*
 * An ICommand that also offers an awaitable ExecuteAsync taking the command parameter.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace PRIBEZA.App.Contracts
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }
}

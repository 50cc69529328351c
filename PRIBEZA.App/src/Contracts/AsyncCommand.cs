using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Contracts
{
    /// <summary>
    /// A command that runs an asynchronous action; Execute starts it without waiting, ExecuteAsync
    /// can be awaited.
    /// </summary>
    public class AsyncCommand : IAsyncCommand
    {
        private readonly Func<object, Task> _execute;

        /// <summary>
        /// Never raised: the command can always run.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        /// <summary>
        /// Runs the action, ignoring the command parameter.
        /// </summary>
        public AsyncCommand(Func<Task> execute)
            : this(_ => execute())
        {
        }

        /// <summary>
        /// Runs the action with the command parameter.
        /// </summary>
        public AsyncCommand(Func<object, Task> execute)
        {
            _execute = execute;
        }

        public bool CanExecute(object parameter) => true;

        public async void Execute(object parameter) => await ExecuteAsync(parameter);

        public Task ExecuteAsync(object parameter) => _execute(parameter);
    }
}

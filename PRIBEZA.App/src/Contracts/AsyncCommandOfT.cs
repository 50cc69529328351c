using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Contracts
{
    /// <summary>
    /// An asynchronous command whose parameter is of type T.
    /// </summary>
    public class AsyncCommand<T> : AsyncCommand
    {
        /// <summary>
        /// Runs the action with the command parameter cast to T.
        /// </summary>
        public AsyncCommand(Func<T, Task> execute)
            : base(parameter => execute((T)parameter))
        {
        }
    }
}

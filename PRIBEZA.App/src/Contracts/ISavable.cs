/*
 * Implemented by types that expose an awaitable Save.
 */
using System.Threading.Tasks;

namespace PRIBEZA.App.Contracts
{
    public interface ISavable
    {
        Task Save();
    }
}

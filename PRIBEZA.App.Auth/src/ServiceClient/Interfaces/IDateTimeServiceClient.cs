using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.ServiceClient.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a client for interacting with the DateTime service.
    /// </summary>
    internal interface IDateTimeServiceClient
    {
        /// <summary>
        /// Executes the DateTime endpoint.
        /// </summary>
        Task Get();
    }
    #endregion
}

using System.Threading.Tasks;

namespace PRIBEZA.App.Session.ServiceClient.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a client for the server calls that create and end the session.
    /// </summary>
    internal interface ISessionServiceClient
    {
        /// <summary>
        /// Creates a session on the server for the access token; its cookies are kept in the
        /// session's cookie container.
        /// </summary>
        Task Create(string accessToken);

        /// <summary>
        /// Ends the session on the server.
        /// </summary>
        Task Clear();
    }
    #endregion
}

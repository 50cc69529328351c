using System.Net;

namespace PRIBEZA.App.Auth.Contracts
{
    #region Public Interfaces
    /// <summary>
    /// Represents a service exception caused by session state.
    /// </summary>
    public interface ISessionException
    {
        /// <summary>
        /// Gets a value indicating whether this instance has a session cookie.
        /// </summary>
        /// <value><c>true</c> if this instance has a session cookie; otherwise, <c>false</c>.</value>
        bool HasSession { get; }

        /// <summary>
        /// Gets the status code.
        /// </summary>
        /// <value>The status code.</value>
        HttpStatusCode StatusCode { get; }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>The error.</value>
        string Error { get; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        string Identifier { get; }
    }
    #endregion
}

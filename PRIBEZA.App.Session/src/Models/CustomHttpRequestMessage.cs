using System.Net.Http;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// A request that can tell the session's message handler not to check it, or its answer, for
    /// the end of the session.
    /// </summary>
    internal class CustomHttpRequestMessage : HttpRequestMessage
    {
        #region Constructor
        internal CustomHttpRequestMessage(HttpMethod method, string requestUri) : base(method, requestUri)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Whether the session's age and the answer are checked; true unless turned off.
        /// </summary>
        internal bool ShouldCheckIfSessionHasExpired { get; set; } = true;
        #endregion
    }
}

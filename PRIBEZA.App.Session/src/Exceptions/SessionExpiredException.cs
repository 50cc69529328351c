using System;
using PRIBEZA.App.Session.Models;

namespace PRIBEZA.App.Session.Exceptions
{
    /// <summary>
    /// The session has ended; it was cleared before this was thrown.
    /// </summary>
    public class SessionExpiredException : Exception
    {
        #region Constructor
        /// <summary>
        /// The session ended for the given reason.
        /// </summary>
        public SessionExpiredException(SessionExpiredReason reason)
        {
            Reason = reason;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets why the session ended.
        /// </summary>
        public SessionExpiredReason Reason { get; }
        #endregion
    }
}

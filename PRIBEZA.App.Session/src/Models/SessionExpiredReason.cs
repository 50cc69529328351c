namespace PRIBEZA.App.Session.Models
{
    #region Public Enums
    /// <summary>
    /// Why a session ended.
    /// </summary>
    public enum SessionExpiredReason
    {
        /// <summary>
        /// The session timed out: a 401, an ISF timeout fault or the maximum session time.
        /// </summary>
        TimedOut,

        /// <summary>
        /// The session was refused for another reason: a 403.
        /// </summary>
        Other
    }
    #endregion
}

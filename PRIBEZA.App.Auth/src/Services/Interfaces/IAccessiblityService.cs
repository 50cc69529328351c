namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    /// <summary>
    /// Represents a service with methods for shared accessibiltity functionality.
    /// </summary>
    internal interface IAccessiblityService
    {
        /// <summary>
        /// Posts a screen reader accessibility notification for the specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        void PostNotification(string message);
    }
    #endregion
}

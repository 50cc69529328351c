namespace PRIBEZA.App.Session.Services.Interfaces
{
    #region Public Interfaces
    /// <summary>
    /// The logging Session is initialised with: Auth's logging contract.
    /// </summary>
    public interface ILoggingService : Auth.Services.Interfaces.ILoggingService
    {
    }
    #endregion
}

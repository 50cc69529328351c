namespace PRIBEZA.App.Auth.Contracts
{
    #region Public Interfaces
    /// <summary>
    /// Marks an exception raised because the session service is unavailable (for example during maintenance).
    /// </summary>
    public interface ISessionUnavailableException
    {
    }
    #endregion
}

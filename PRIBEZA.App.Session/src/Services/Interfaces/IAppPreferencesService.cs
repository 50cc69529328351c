namespace PRIBEZA.App.Session.Services.Interfaces
{
    #region Public Interfaces
    /// <summary>
    /// The app preferences Session is initialised with: Auth's preferences contract.
    /// </summary>
    public interface IAppPreferencesService : Auth.Services.Interfaces.IAppPreferencesService
    {
    }
    #endregion
}

/*
 * Exposes one flag telling whether local authentication may be used.
 */
namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IAuthenticationService
    {
        #region Properties
        bool IsEligibleForLocalAuthentication { get; }
        #endregion
    }
    #endregion
}

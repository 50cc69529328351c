/*
 * Public logging hook; implementations receive exceptions through LogError.
 */
using System;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Public Interfaces
    public interface ILoggingService
    {
        #region Methods
        void LogError(Exception ex);
        #endregion
    }
    #endregion
}

/*
 * Lets shared code queue an action onto the platform's main thread.
 */
using System;

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IMainThreadService
    {
        #region Methods
        void BeginInvokeOnMainThread(Action action);
        #endregion
    }
    #endregion
}

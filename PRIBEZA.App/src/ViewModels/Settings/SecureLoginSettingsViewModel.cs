/*
 * A view model with no state or behaviour of its own; the constructor only passes the analytics
 * context provider to the base class.
 */
using System;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.Settings
{
    public class SecureLoginSettingsViewModel : BaseViewModel<SecureLoginSettingsViewModel>
    {
        #region Constructors

        public SecureLoginSettingsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #endregion
    }
}

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.ViewModels
{
    /// <summary>
    /// Behind the spinner page of a browser sign-in: starting it runs the sign-in with the
    /// arguments it was built with.
    /// </summary>
    internal class ExternalAuthenticationViewModel : BaseViewModel
    {
        #region Fields
        private readonly AuthenticationType _type;
        private readonly string _source;
        private readonly string _userIdentity;
        private readonly bool _repromptLocalAuthentication;
        private readonly bool _refreshCredentials;
        private readonly bool _initiatedFromSettings;
        private readonly TaskCompletionSource<bool> _taskCompletionSource;
        #endregion

        #region Constructor
        internal ExternalAuthenticationViewModel(AuthenticationType type, string source, string userIdentity, bool repromptLocalAuthentication, bool refreshCredentials, bool initiatedFromSettings, TaskCompletionSource<bool> taskCompletionSource)
        {
            _type = type;
            _source = source;
            _userIdentity = userIdentity;
            _repromptLocalAuthentication = repromptLocalAuthentication;
            _refreshCredentials = refreshCredentials;
            _initiatedFromSettings = initiatedFromSettings;
            _taskCompletionSource = taskCompletionSource;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The wait notice shows when credentials are issued, which takes a while.
        /// </summary>
        public bool DisplayLoadingText => _refreshCredentials;
        #endregion

        #region Methods
        /// <summary>
        /// Runs the browser sign-in; true when it succeeded.
        /// </summary>
        internal override async Task<bool> InitialiseDataAsync()
        {
            try
            {
                return await ServiceUtilities.ExternalAuthentication.Authenticate(_type, _source, _userIdentity, _repromptLocalAuthentication, _refreshCredentials, _initiatedFromSettings, _taskCompletionSource);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
                return false;
            }
        }
        #endregion
    }
}

using System;
using PRIBEZA.App.Auth.Utilities;

namespace PRIBEZA.App.Auth.Configuration
{
    /// <summary>
    /// Auth's stored settings: the identity token and the credentials with their passwords are
    /// kept in secure storage, the rest in the app preferences (both handed to Auth.Init).
    /// </summary>
    internal static class Settings
    {
        #region Keys
        private const string ENVIRONMENT_KEY = "Auth.Environment";
        private const string JSON_WEB_KEYS_HASH_KEY = "Auth.JsonWebKeysHash";
        private const string LOCAL_AUTHENTICATION_ENABLED_KEY = "Auth.LocalAuthenticationEnabled";
        private const string REFRESH_ID_TOKEN_KEY = "Auth.RefreshIdToken";
        private const string REPROMPT_LOCAL_AUTHENTICATION_KEY = "Auth.RepromptLocalAuthentication";
        private const string VALIDATE_CREDENTIAL_EXPIRATION_KEY = "Auth.ValidateCredentialExpiration";
        private const string USER_IDENTITY_KEY = "Auth.UserIdentity";
        private const string DEVICE_CREDENTIAL_KEY = "Auth.DeviceCredential";
        private const string DEVICE_CREDENTIAL_PASSWORD_KEY = "Auth.DeviceCredentialPassword";
        private const string USER_CREDENTIAL_KEY = "Auth.UserCredential";
        private const string USER_CREDENTIAL_PASSWORD_KEY = "Auth.UserCredentialPassword";
        #endregion

        #region Events
        /// <summary>
        /// Raised with the new value when Environment changes.
        /// </summary>
        internal static event EventHandler<Environment> EnvironmentChanged;
        #endregion

        #region Properties
        /// <summary>
        /// The environment whose hosts Auth calls; Production unless another was stored.
        /// </summary>
        internal static Environment Environment
        {
            get => Enum.TryParse(ServiceUtilities.AppPreferences.GetAppPreference(ENVIRONMENT_KEY), out Environment value) ? value : Environment.Production;
            set
            {
                if (Environment != value)
                {
                    ServiceUtilities.AppPreferences.SaveAppPreference(ENVIRONMENT_KEY, value.ToString());
                    EnvironmentChanged?.Invoke(null, value);
                }
            }
        }

        /// <summary>
        /// The SHA-256 (base64) of the cached key set file.
        /// </summary>
        internal static string JsonWebKeysHash
        {
            get => ServiceUtilities.AppPreferences.GetAppPreference(JSON_WEB_KEYS_HASH_KEY);
            set => ServiceUtilities.AppPreferences.SaveAppPreference(JSON_WEB_KEYS_HASH_KEY, value);
        }

        /// <summary>
        /// Whether quick (biometric) login is turned on.
        /// </summary>
        internal static bool LocalAuthenticationEnabled
        {
            get => ServiceUtilities.AppPreferences.GetAppPreference(LOCAL_AUTHENTICATION_ENABLED_KEY, false);
            set => ServiceUtilities.AppPreferences.SaveAppPreference(LOCAL_AUTHENTICATION_ENABLED_KEY, value);
        }

        /// <summary>
        /// Whether the identity token from a quick login replaces the stored one.
        /// </summary>
        internal static bool RefreshIdToken
        {
            get => ServiceUtilities.AppPreferences.GetAppPreference(REFRESH_ID_TOKEN_KEY, true);
            set => ServiceUtilities.AppPreferences.SaveAppPreference(REFRESH_ID_TOKEN_KEY, value);
        }

        /// <summary>
        /// Whether quick login is offered again after the next login, once it was skipped.
        /// </summary>
        internal static bool RepromptLocalAuthentication
        {
            get => ServiceUtilities.AppPreferences.GetAppPreference(REPROMPT_LOCAL_AUTHENTICATION_KEY, false);
            set => ServiceUtilities.AppPreferences.SaveAppPreference(REPROMPT_LOCAL_AUTHENTICATION_KEY, value);
        }

        /// <summary>
        /// Whether stored credentials are checked against their expiry when read.
        /// </summary>
        internal static bool ValidateCredentialExpiration
        {
            get => ServiceUtilities.AppPreferences.GetAppPreference(VALIDATE_CREDENTIAL_EXPIRATION_KEY, true);
            set => ServiceUtilities.AppPreferences.SaveAppPreference(VALIDATE_CREDENTIAL_EXPIRATION_KEY, value);
        }

        /// <summary>
        /// The identity token of the last user who logged in on this device.
        /// </summary>
        internal static string UserIdentity
        {
            get => GetSecureValue(USER_IDENTITY_KEY);
            set => SetSecureValue(USER_IDENTITY_KEY, value);
        }

        /// <summary>
        /// The device credential (base64 PKCS#12).
        /// </summary>
        internal static string DeviceCredential
        {
            get => GetSecureValue(DEVICE_CREDENTIAL_KEY);
            set => SetSecureValue(DEVICE_CREDENTIAL_KEY, value);
        }

        internal static string DeviceCredentialPassword
        {
            get => GetSecureValue(DEVICE_CREDENTIAL_PASSWORD_KEY);
            set => SetSecureValue(DEVICE_CREDENTIAL_PASSWORD_KEY, value);
        }

        /// <summary>
        /// The user credential (base64 PKCS#12).
        /// </summary>
        internal static string UserCredential
        {
            get => GetSecureValue(USER_CREDENTIAL_KEY);
            set => SetSecureValue(USER_CREDENTIAL_KEY, value);
        }

        internal static string UserCredentialPassword
        {
            get => GetSecureValue(USER_CREDENTIAL_PASSWORD_KEY);
            set => SetSecureValue(USER_CREDENTIAL_PASSWORD_KEY, value);
        }
        #endregion

        #region Methods
        private static string GetSecureValue(string key) => ServiceUtilities.SecureStorage.GetValue(key);

        /// <summary>
        /// A null value deletes the key.
        /// </summary>
        private static void SetSecureValue(string key, string value)
        {
            if (value == null)
            {
                ServiceUtilities.SecureStorage.DeleteValue(key);
            }
            else
            {
                ServiceUtilities.SecureStorage.SaveValue(key, value);
            }
        }
        #endregion
    }
}

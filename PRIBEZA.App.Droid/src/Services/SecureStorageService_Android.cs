/*
 * Stores secrets in app preferences. Each value is encrypted by CryptoUtilities under its own key
 * and saved under the MD5 hash of the key name, so the plain key name is not used as the
 * preference name. The same methods serve both storage interfaces.
 */
using System.Collections.Generic;
using System.Security.Principal;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using PRIBEZA.App.Droid.Utilities;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Droid.Services
{
    internal class SecureStorageService_Android : ISecureStorageService, PRIBEZA.App.Auth.Services.Interfaces.ISecureStorageService
    {
        public List<string> GetKeys()
        {
            return CryptoUtilities.Instance.GetKeys();
        }

        public void ClearAllValues()
        {
            CryptoUtilities.Instance.ClearAllValue();
        }

        public void DeleteValue(string key)
        {
            CryptoUtilities.Instance.DeleteKey(key);
            // Saving null clears the preference entry that held the encrypted value.
            ServiceUtilities.AppPreferences.SaveAppPreference(CryptoUtilities.Md5Hash(key), null);
        }

        public string GetValue(string key)
        {
            var appPreference = ServiceUtilities.AppPreferences.GetAppPreference(CryptoUtilities.Md5Hash(key));

            string value = null;
            if (!string.IsNullOrEmpty(appPreference))
            {
                // When the crypto key for a stored value is gone, the stale entry is removed and
                // null is returned.
                if (CryptoUtilities.Instance.HasKey(key))
                {
                    value = CryptoUtilities.Instance.DecryptData(key, appPreference);
                }
                else
                {
                    DeleteValue(key);
                }
            }

            return value;
        }

        public void SaveValue(string key, string value)
        {
            var secureValue = CryptoUtilities.Instance.EncryptData(key, value);
            ServiceUtilities.AppPreferences.SaveAppPreference(CryptoUtilities.Md5Hash(key), secureValue);
        }
    }
}

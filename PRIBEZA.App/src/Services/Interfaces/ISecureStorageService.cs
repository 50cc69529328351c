/*
 * Extends the auth secure-storage contract with string key/value save, read, delete and clear-all,
 * plus a listing of the stored keys.
 */
using System.Collections.Generic;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface ISecureStorageService : Auth.Services.Interfaces.ISecureStorageService
    {
        List<string> GetKeys();

        void SaveValue(string key, string value);

        string GetValue(string key);

        void DeleteValue(string key);

        void ClearAllValues();
    }
}

namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Public Interfaces
    /// <summary>
    /// Represents a service for storing and retrieving sensitive key-value pairs in secure storage.
    /// </summary>
    public interface ISecureStorageService
    {
        #region Methods
        /// <summary>
        /// Save a value in the key-value store.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void SaveValue(string key, string value);

        /// <summary>
        /// Gets a value from the key-value store.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The value if found.</returns>
        string GetValue(string key);

        /// <summary>
        /// Deletes the value of a key-value pair.
        /// </summary>
        /// <param name="key">The key.</param>
        void DeleteValue(string key);

        /// <summary>
        /// Clears all secure storage values.
        /// </summary>
        void ClearAllValues();
        #endregion
    }
    #endregion
}

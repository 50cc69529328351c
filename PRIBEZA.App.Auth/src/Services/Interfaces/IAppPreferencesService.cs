namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Public Interfaces
    /// <summary>
    /// Represents a service with methods for shared app preferences functionality.
    /// </summary>
    public interface IAppPreferencesService
    {
        #region Methods
        /// <summary>
        /// Saves the app preference.
        /// </summary>
        /// <param name="preferenceKey">The name of the preference to save.</param>
        /// <param name="preferenceValue">The value of the preference to save.</param>
        void SaveAppPreference(string preferenceKey, string preferenceValue);

        /// <summary>
        /// Gets the specified app preference.
        /// </summary>
        /// <param name="preferenceKey">The name of the preference to retrieve.</param>
        /// <returns>System.String.</returns>
        string GetAppPreference(string preferenceKey);

        /// <summary>
        /// Gets the specified app preference.
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="preferenceKey">The name of the preference to retrieve.</param>
        /// <returns>The specified type of preference.</returns>
        T GetAppPreference<T>(string preferenceKey);

        /// <summary>
        /// Gets the specified app preference or the provided default if it does not exist.
        /// </summary>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        /// <param name="preferenceKey">The name of the preference to retrieve.</param>
        /// <param name="defaultValue">The default value to return if the preference is not found.</param>
        /// <returns>The specified type of preference or the provided default if not found.</returns>
        T GetAppPreference<T>(string preferenceKey, T defaultValue);

        /// <summary>
        /// Saves the app preference.
        /// </summary>
        /// <typeparam name="T">The preference type.</typeparam>
        /// <param name="preferenceKey">The name of the preference to save.</param>
        /// <param name="preferenceValue">The value of the preference to save.</param>
        void SaveAppPreference<T>(string preferenceKey, T preferenceValue);
        #endregion
    }
    #endregion
}

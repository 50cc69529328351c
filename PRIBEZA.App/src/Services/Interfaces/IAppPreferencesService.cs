namespace PRIBEZA.App.Services.Interfaces
{
    /// <summary>
    /// Provides mechanism for reading and writing user preference data
    /// </summary>
    public interface IAppPreferencesService : Auth.Services.Interfaces.IAppPreferencesService, Session.Services.Interfaces.IAppPreferencesService
    {
        /// <summary>
        /// Save app preferences with the provided key and value.
        /// </summary>
        void SaveAppPreference(string preferenceKey, string preferenceValue);

        /// <summary>
        /// Get the app preferences for the given key.
        /// Return null if no value is found for the given key.
        /// </summary>
        /// <returns>The app preference.</returns>
        string GetAppPreference(string preferenceKey);

        /// <summary>
        /// Only a call with an explicit type argument, such as GetAppPreference&lt;string&gt;(key),
        /// reaches this overload; without one, the string-returning method above is used.
        /// </summary>
        T GetAppPreference<T>(string preferenceKey);

        T GetAppPreference<T>(string preferenceKey, T defaultValue);

        /// <summary>
        /// A call with a string value binds to the non-generic SaveAppPreference, because C#
        /// prefers a non-generic method when both fit equally.
        /// </summary>
        void SaveAppPreference<T>(string preferenceKey, T preferenceValue);
    }
}

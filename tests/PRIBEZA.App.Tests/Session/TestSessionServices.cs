/*
 * Keeps the app's preferences and logging in memory: preferences in a dictionary keyed by name,
 * and logged exceptions appended to Errors in order.
 */
using System;
using System.Collections.Generic;
using PRIBEZA.App.Session.Services.Interfaces;

namespace PRIBEZA.App.Tests.Session
{
    /// <summary>
    /// The app's preferences and logging as Session and Auth are given them: preferences in
    /// memory, errors kept in a list.
    /// </summary>
    public class TestSessionServices : IAppPreferencesService, ILoggingService
    {
        private readonly Dictionary<string, object> _preferences = new Dictionary<string, object>();

        public List<Exception> Errors { get; } = new List<Exception>();

        public void LogError(Exception ex) => Errors.Add(ex);

        /// <summary>
        /// Saving under an existing key replaces the old value.
        /// </summary>
        public void SaveAppPreference(string preferenceKey, string preferenceValue) => _preferences[preferenceKey] = preferenceValue;

        public string GetAppPreference(string preferenceKey) => GetAppPreference<string>(preferenceKey, null);

        public T GetAppPreference<T>(string preferenceKey) => GetAppPreference(preferenceKey, default(T));

        /// <summary>
        /// A missing key gives defaultValue. A stored value of another type makes the cast throw,
        /// so saving "5" as a string and reading it as int fails.
        /// </summary>
        public T GetAppPreference<T>(string preferenceKey, T defaultValue) => _preferences.TryGetValue(preferenceKey, out var value) ? (T)value : defaultValue;

        public void SaveAppPreference<T>(string preferenceKey, T preferenceValue) => _preferences[preferenceKey] = preferenceValue;
    }
}

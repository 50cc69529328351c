using Xamarin.Forms;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Reads values from the application's resource dictionary, merged dictionaries included.
    /// </summary>
    public static class ResourceUtilities
    {
        /// <summary>
        /// Returns the resource under the key, or default(T) when there is no application, no such
        /// key or a value of another type.
        /// </summary>
        public static T GetResourceValue<T>(string key)
        {
            if (Application.Current?.Resources != null
                && Application.Current.Resources.TryGetValue(key, out var value)
                && value is T typedValue)
            {
                return typedValue;
            }

            return default(T);
        }
    }
}

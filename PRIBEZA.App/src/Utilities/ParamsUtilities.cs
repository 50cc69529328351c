namespace PRIBEZA.App.Utilities
{
    #region Public Classes
    /// <summary>
    /// Builds parameter arrays, such as the values of a message.
    /// </summary>
    public static class ParamsUtilities
    {
        /// <summary>
        /// Returns the values as an array.
        /// </summary>
        public static object[] ToArray(params object[] values)
        {
            return values;
        }
    }
    #endregion
}

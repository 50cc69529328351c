using System;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Checks of ids.
    /// </summary>
    public static class GuidExtensions
    {
        /// <summary>
        /// Whether the id is set and not empty.
        /// </summary>
        public static bool HasNonEmptyValue(this Guid? value)
        {
            return value.HasValue && value.Value != Guid.Empty;
        }
    }
    #endregion
}

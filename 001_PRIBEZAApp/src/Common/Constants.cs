namespace PRIBEZA.App.Common
{
    #region Public Classes
    /// <summary>
    /// Constant values shared across the app.
    /// </summary>
    public static class Constants
    {
    }
    #endregion
}

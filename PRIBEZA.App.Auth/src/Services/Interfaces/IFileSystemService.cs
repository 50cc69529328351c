/*
 * Exposes the platform's cache directory path to shared code.
 */
namespace PRIBEZA.App.Auth.Services.Interfaces
{
    #region Internal Interfaces
    internal interface IFileSystemService
    {
        #region Properties
        string CacheDirectory { get; }
        #endregion
    }
    #endregion
}

/*
 * Exposes the Xamarin.Essentials cache directory through IFileSystemService, read on each access.
 */
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class FileSystemService : IFileSystemService
    {
        #region Properties
        public string CacheDirectory => FileSystem.CacheDirectory;
        #endregion
    }
}

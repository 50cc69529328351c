// Stand-in for Xamarin.Essentials.FileSystem: folders under Platform.DataDirectory.
namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's own folders.
    /// </summary>
    public static class FileSystem
    {
        public static string CacheDirectory => Platform.EnsureDirectory("cache");

        public static string AppDataDirectory => Platform.EnsureDirectory("files");
    }
}

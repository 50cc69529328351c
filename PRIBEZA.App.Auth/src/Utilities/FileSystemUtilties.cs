using System.IO;
using System.Threading.Tasks;

namespace PRIBEZA.App.Auth.Utilities
{
    internal static class FileSystemUtilties
    {
        /// <summary>
        /// The file's text, or null when the file doesn't exist.
        /// </summary>
        internal static Task<string> ReadFile(string path)
            => Task.Run(() => File.Exists(path) ? File.ReadAllText(path) : null);

        /// <summary>
        /// Writes the text, creating the folder when needed.
        /// </summary>
        internal static Task WriteFile(string path, string text)
            => Task.Run(() =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, text);
            });
    }
}

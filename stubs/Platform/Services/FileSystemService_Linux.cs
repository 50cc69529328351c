// Stands in for PRIBEZA.App.Droid's FileSystemService_Android: the app's folders under the data
// folder.
using System.IO;
using PRIBEZA.App.Services.Implementations;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// The app's files on the Linux device.
    /// </summary>
    public class FileSystemService_Linux : FileSystemService
    {
        /// <summary>
        /// The files the app ships with: beside the host's program.
        /// </summary>
        public override string AssetPath => System.AppContext.BaseDirectory;

        public override string DocumentPath => Xamarin.Essentials.FileSystem.AppDataDirectory;

        public override string LogPath => Folder("logs");

        public override string TempPath => Folder("tmp");

        /// <summary>
        /// Shows the file's path as opened.
        /// </summary>
        public override void OpenFile(string title, string filename) => LinuxDevice.Current?.Notice($"opened {filename} ({title})");

        /// <summary>
        /// Empties the temporary folder.
        /// </summary>
        public override void RunFileCleanup()
        {
            foreach (var file in Directory.GetFiles(TempPath))
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Writes the text to a file of that name in the documents folder and returns its path.
        /// </summary>
        public override string SaveFile(string filename, string fileBody)
        {
            var path = Path.Combine(DocumentPath, filename);
            File.WriteAllText(path, fileBody);
            return path;
        }

        private static string Folder(string name) => Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.Platform.DataDirectory, name)).FullName;
    }
}

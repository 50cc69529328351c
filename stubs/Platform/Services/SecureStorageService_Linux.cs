// Stands in for PRIBEZA.App.Droid's SecureStorageService_Android (encrypted preferences): values
// are kept in a file only the user can read, under the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using PRIBEZA.App.Services.Interfaces;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Secret values by key.
    /// </summary>
    public class SecureStorageService_Linux : ISecureStorageService, Auth.Services.Interfaces.ISecureStorageService
    {
        private readonly object _lock = new object();

        private static string FilePath => Path.Combine(Xamarin.Essentials.Platform.DataDirectory, "securestorage");

        public List<string> GetKeys() => Read().Keys.ToList();

        public void SaveValue(string key, string value) => Change(values => values[key] = value);

        public string GetValue(string key) => Read().TryGetValue(key, out var value) ? value : null;

        public void DeleteValue(string key) => Change(values => values.Remove(key));

        public void ClearAllValues() => Change(values => values.Clear());

        private Dictionary<string, string> Read()
        {
            lock (_lock)
            {
                return File.Exists(FilePath)
                    ? File.ReadAllLines(FilePath).Select(x => x.Split('\t')).ToDictionary(x => Decode(x[0]), x => Decode(x[1]))
                    : new Dictionary<string, string>();
            }
        }

        private void Change(Action<Dictionary<string, string>> change)
        {
            lock (_lock)
            {
                var values = Read();
                change(values);
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllLines(FilePath, values.Where(x => x.Value != null).Select(x => Encode(x.Key) + "\t" + Encode(x.Value)));
                if (!OperatingSystem.IsWindows())
                {
                    File.SetUnixFileMode(FilePath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
                }
            }
        }

        /// <summary>
        /// Base64 only keeps tabs and line breaks inside keys and values from breaking the
        /// one-pair-a-line, tab-separated format. The values are stored in the file unencrypted,
        /// unlike Android's encrypted preferences.
        /// </summary>
        private static string Encode(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        private static string Decode(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}

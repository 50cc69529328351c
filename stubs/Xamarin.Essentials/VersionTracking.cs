// Stand-in for Xamarin.Essentials.VersionTracking: the versions and builds launched so far are kept
// in a file under Platform.DataDirectory.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Tracks which versions and builds of the app have been launched.
    /// </summary>
    public static class VersionTracking
    {
        private static bool _tracked;

        /// <summary>
        /// Records this launch; the first call of a run sets the IsFirstLaunch* flags.
        /// </summary>
        public static void Track()
        {
            if (_tracked)
            {
                return;
            }
            _tracked = true;

            var path = Path.Combine(Platform.DataDirectory, "versiontracking.txt");
            var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            var versions = lines.Length > 0 ? lines[0].Split('|').Where(x => x.Length > 0).ToList() : new List<string>();
            var builds = lines.Length > 1 ? lines[1].Split('|').Where(x => x.Length > 0).ToList() : new List<string>();

            IsFirstLaunchEver = versions.Count == 0;
            IsFirstLaunchForCurrentVersion = versions.LastOrDefault() != AppInfo.VersionString;
            IsFirstLaunchForCurrentBuild = builds.LastOrDefault() != AppInfo.BuildString;
            if (IsFirstLaunchForCurrentVersion || IsFirstLaunchForCurrentBuild)
            {
                versions.Remove(AppInfo.VersionString);
                versions.Add(AppInfo.VersionString);
                builds.Remove(AppInfo.BuildString);
                builds.Add(AppInfo.BuildString);
                Directory.CreateDirectory(Platform.DataDirectory);
                File.WriteAllLines(path, new[] { string.Join("|", versions), string.Join("|", builds) });
            }
        }

        public static bool IsFirstLaunchEver { get; private set; }

        public static bool IsFirstLaunchForCurrentVersion { get; private set; }

        public static bool IsFirstLaunchForCurrentBuild { get; private set; }
    }
}

using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Turns version text into comparable Version values.
    /// </summary>
    public static class VersionUtilities
    {
        private static readonly Regex _versionPattern = new Regex(@"\d+(\.\d+){0,3}");

        /// <summary>
        /// Reads the first dotted number in the text. A Default version is padded to four parts
        /// ("1.2" gives 1.2.0.0) so app versions compare part for part; an OperatingSystem version
        /// keeps major and minor only ("14" and "14.0.1" both give 14.0). Returns null when the
        /// text holds no number.
        /// </summary>
        public static Version ParseVersion(string version, VersionType versionType = VersionType.Default)
        {
            var match = _versionPattern.Match(version ?? string.Empty);
            if (!match.Success)
            {
                return null;
            }

            var parts = match.Value.Split('.').Select(int.Parse).ToList();
            var length = versionType == VersionType.OperatingSystem ? 2 : 4;

            while (parts.Count < length)
            {
                parts.Add(0);
            }

            return versionType == VersionType.OperatingSystem
                ? new Version(parts[0], parts[1])
                : new Version(parts[0], parts[1], parts[2], parts[3]);
        }
    }
}

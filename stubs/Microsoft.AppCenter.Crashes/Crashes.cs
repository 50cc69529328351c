// Stand-in for Microsoft.AppCenter.Crashes (package not served here; a crash-reporting service is
// not rebuilt): keeps whether crash reporting is enabled. Nothing is sent anywhere.
using System.Threading.Tasks;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// Crash reporting switch.
    /// </summary>
    public static class Crashes
    {
        private static bool _isEnabled = true;

        public static Task SetEnabledAsync(bool enabled)
        {
            _isEnabled = enabled;
            return Task.CompletedTask;
        }
    }
}

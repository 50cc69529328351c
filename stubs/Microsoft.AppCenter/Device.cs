// Stand-in for Microsoft.AppCenter's Device (package not served here; a crash-reporting service is
// not rebuilt): the device part of a crash report. The app only names the type.
namespace Microsoft.AppCenter
{
    /// <summary>
    /// The device a crash report came from.
    /// </summary>
    public class Device
    {
    }
}

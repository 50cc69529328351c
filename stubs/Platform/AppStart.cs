// Stands in for the Android app head (PRIBEZA.App.Droid's MainActivity): the start the host and the
// tests share. What is the app's own (its services and its App class) is in AppStart.App.cs.
using System;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux
{
    /// <summary>
    /// Starts the app on the Linux device.
    /// </summary>
    public static partial class AppStart
    {
        /// <summary>
        /// Starts the app as MainActivity does, optionally opened with a file to import or a link
        /// of the app's scheme to open, and returns the running device once its first screen has
        /// settled.
        /// </summary>
        public static LinuxDevice Start(string importPath = null)
        {
            Action register = null;
            Func<Application> createApp = null;
            Action<LinuxDevice> started = null;
            Describe(importPath, ref register, ref createApp, ref started);
            if (createApp == null)
            {
                throw new InvalidOperationException("The app (PRIBEZA.App.App) is not in the build yet.");
            }
            var device = LinuxDevice.Start(register, createApp);
            started?.Invoke(device);
            device.Settle();
            return device;
        }

        /// <summary>
        /// Opens the app again on the running device, as a launch after it was closed does: a new
        /// app and its start, over the same data folder, optionally with a file or link.
        /// </summary>
        public static void Relaunch(LinuxDevice device, string importPath = null)
        {
            Action register = null;
            Func<Application> createApp = null;
            Action<LinuxDevice> started = null;
            Describe(importPath, ref register, ref createApp, ref started);
            device.UiThread.Invoke(() => createApp().SendStart());
            device.Settle();
        }

        /// <summary>
        /// Names the registrations, the app to create and what follows its start.
        /// </summary>
        static partial void Describe(string importPath, ref Action register, ref Func<Application> createApp, ref Action<LinuxDevice> started);
    }
}

using System;
using PRIBEZA.App.Linux;

namespace PRIBEZA.App.Host
{
    /// <summary>
    /// Starts the app as the Android device does and runs its screen on the console.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Optional argument: a file to open the app with, imported at start as on the device, or
        /// a link of the app's scheme, whose screen opens.
        /// </summary>
        public static void Main(string[] args)
        {
            var device = AppStart.Start(args.Length > 0 ? args[0] : null);
            device.Run(Console.In, Console.Out);
        }
    }
}

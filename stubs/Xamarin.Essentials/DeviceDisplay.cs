// Stand-in for Xamarin.Essentials.DeviceDisplay: a fixed portrait phone screen.
using System;

namespace Xamarin.Essentials
{
    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4
    }

    /// <summary>
    /// The size and density of a screen.
    /// </summary>
    public readonly struct DisplayInfo : IEquatable<DisplayInfo>
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
            : this(width, height, density, orientation, rotation, 0)
        {
        }

        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation, float rate)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
            RefreshRate = rate;
        }

        public double Width { get; }

        public double Height { get; }

        public double Density { get; }

        public DisplayOrientation Orientation { get; }

        public DisplayRotation Rotation { get; }

        public float RefreshRate { get; }

        public bool Equals(DisplayInfo other) => Width == other.Width && Height == other.Height && Density == other.Density
            && Orientation == other.Orientation && Rotation == other.Rotation && RefreshRate == other.RefreshRate;

        public override bool Equals(object obj) => obj is DisplayInfo other && Equals(other);

        public override int GetHashCode() => (Width, Height, Density, Orientation, Rotation, RefreshRate).GetHashCode();

        public override string ToString() => $"{Width}x{Height} @{Density} {Orientation}";
    }

    /// <summary>
    /// The screen after a change.
    /// </summary>
    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo) => DisplayInfo = displayInfo;

        public DisplayInfo DisplayInfo { get; }
    }

    /// <summary>
    /// The device's main screen; it never changes here.
    /// </summary>
    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }

        /// <summary>
        /// A fixed 1080 by 2340 portrait screen at density 2.75 and 60 Hz, unlike
        /// Xamarin.Essentials, which reads the device's actual screen.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);

        /// <summary>
        /// Handlers added here are dropped and never called, unlike Xamarin.Essentials, which
        /// raises this event when the screen changes.
        /// </summary>
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
        {
            add { }
            remove { }
        }
    }
}

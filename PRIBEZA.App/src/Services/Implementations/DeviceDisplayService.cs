using System;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Passes the Xamarin.Essentials display details through an interface so they can be replaced.
    /// </summary>
    class DeviceDisplayService : IDeviceDisplayService
    {
        public DisplayInfo MainDisplayInfo => DeviceDisplay.MainDisplayInfo;

        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
        {
            add => DeviceDisplay.MainDisplayInfoChanged += value;
            remove => DeviceDisplay.MainDisplayInfoChanged -= value;
        }
    }
}

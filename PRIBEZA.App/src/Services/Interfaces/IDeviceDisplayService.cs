/*
 * Exposes information about the main display and raises an event when that information changes.
 */
using System;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IDeviceDisplayService
    {
        DisplayInfo MainDisplayInfo { get; }

        event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;
    }
}

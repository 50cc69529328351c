/*
 * Thin wrapper that exposes Xamarin.Essentials VersionTracking through IVersionTrackingService, so
 * callers can record launches and read the first-launch flags without using the static API.
 */
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Implementations
{
    class VersionTrackingService : IVersionTrackingService
    {
        public void Track() => VersionTracking.Track();

        public bool IsFirstLaunchForCurrentVersion => VersionTracking.IsFirstLaunchForCurrentVersion;

        public bool IsFirstLaunchForCurrentBuild => VersionTracking.IsFirstLaunchForCurrentBuild;

        public bool IsFirstLaunchEver => VersionTracking.IsFirstLaunchEver;
    }
}

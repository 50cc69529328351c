/*
 * Records the launch through Track and exposes first-launch flags per version, per build and ever.
 */
namespace PRIBEZA.App.Services.Interfaces
{
    public interface IVersionTrackingService
    {
        void Track();

        bool IsFirstLaunchForCurrentVersion { get; }

        bool IsFirstLaunchForCurrentBuild { get; }

        bool IsFirstLaunchEver { get; }
    }
}

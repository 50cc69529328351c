using System;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Services.Implementations
{
    /// <summary>
    /// Passes the Xamarin.Essentials app details through an interface so they can be replaced.
    /// </summary>
    class AppInfoService : IAppInfoService
    {
        public string BuildString => AppInfo.BuildString;

        public Version Version => AppInfo.Version;

        public string VersionString => AppInfo.VersionString;
    }
}

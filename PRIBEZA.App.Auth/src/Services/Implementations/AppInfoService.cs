/*
 * Gives the installed app's version details by passing through Xamarin.Essentials AppInfo behind
 * IAppInfoService.
 */
using System;
using PRIBEZA.App.Auth.Services.Interfaces;
using Xamarin.Essentials;

namespace PRIBEZA.App.Auth.Services.Implementations
{
    class AppInfoService : IAppInfoService
    {
        #region Properties
        /// <summary>
        /// A parsed Version. The two string properties give the platform's raw values.
        /// </summary>
        public Version Version => AppInfo.Version;

        public string VersionString => AppInfo.VersionString;

        public string BuildString => AppInfo.BuildString;
        #endregion
    }
}

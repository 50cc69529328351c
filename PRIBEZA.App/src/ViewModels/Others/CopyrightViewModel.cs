/*
 * Supplies the licence and attribution screen with a platform-specific list of third-party entries
 * and opens the matching link when one is tapped. Two enums, one per platform, carry a Description
 * and a Link attribute on each member. LicensesAndAttributions turns the platform's enum into
 * strings through GetListOfEnumValues. NavigateToUrlCommand hands a tapped string to
 * HandleNavigateToUrlCommand, which parses it back into a member of the same enum with
 * EnumExtensions.GetEnumFromString and opens the value from GetLink in the in-app browser. The
 * view model keeps no state of its own, and both public properties are rebuilt on each read.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Others
{
    /// <summary>
    /// Everything this view model exposes is computed from the two enums and the current platform.
    /// </summary>
    public class CopyrightViewModel : BaseViewModel<CopyrightViewModel>
    {
        #region Constructors

        /// <summary>
        /// Only forwards the analytics context provider to the base class; nothing is loaded at
        /// construction.
        /// </summary>
        public CopyrightViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Entries used on Android. Libraries that also appear on iOS are declared separately in
        /// each enum, so changing a shared entry's Description or Link means editing both enums to
        /// keep the two screens alike. Each member carries both attributes: the Description text
        /// and the Link value that HandleNavigateToUrlCommand reaches through GetLink.
        /// </summary>
        public enum LicensesAndAttributionsAndroid
        {
            [Description("FFImageLoading – MIT License")]
            [Link("https://github.com/luberda-molinet/FFImageLoading/blob/master/LICENSE.md")]
            FFImageLoading,
            [Description("Fluent Validation – Apache 2.0 License")]
            [Link("https://github.com/FluentValidation/FluentValidation/blob/main/License.txt")]
            FluentValidation,
            [Description("jsPDF - MIT License")]
            [Link("https://github.com/MrRio/jsPDF/blob/master/README.md")]
            JSPDF,
            [Description("Microsoft .NET Standard - MIT License")]
            [Link("https://github.com/dotnet/standard/blob/release/2.0.0/LICENSE.TXT")]
            DotNetStandardLibrary,
            /// <summary>
            /// This entry and MicrosoftCSharp point at the same generic licence page rather than a
            /// project-specific file, in both enums.
            /// </summary>
            [Description("Microsoft App Center Crashes - MIT License")]
            [Link("https://licenses.nuget.org/MIT")]
            MicrosoftAppCenterCrashes,
            [Description("Microsoft C# - MIT License")]
            [Link("https://licenses.nuget.org/MIT")]
            MicrosoftCSharp,
            [Description("MVVMCross – Microsoft Public License (MS-PL)")]
            [Link("https://github.com/MvvmCross/MvvmCross/blob/develop/LICENSE")]
            MVVMCross,
            [Description("Newtonsoft Json.NET – MIT License")]
            [Link("https://raw.githubusercontent.com/JamesNK/Newtonsoft.Json/master/LICENSE.md")]
            NewtonsoftJSON,
            [Description("Popup Page Plugin – MIT License")]
            [Link("https://github.com/rotorgames/Rg.Plugins.Popup/blob/develop/LICENSE.md")]
            PopupPagePlugin,
            [Description("Portable Bouncy Castle – MIT License")]
            [Link("https://www.bouncycastle.org/csharp/licence.html")]
            PortableBouncyCastle,
            [Description("SkiaSharp – MIT License")]
            [Link("https://github.com/mono/SkiaSharp/blob/master/LICENSE.md")]
            SkiaSharp,
            [Description("SQLite-net – MIT License")]
            [Link("https://github.com/praeclarum/sqlite-net/blob/master/LICENSE.txt")]
            SQLLiteNet,
            [Description("System.IdentityModel.Tokens.Jwt – MIT License")]
            [Link("https://github.com/AzureAD/azure-activedirectory-identitymodel-extensions-for-dotnet/blob/dev/LICENSE.txt")]
            SystemIdentityModelTokensJwt,
            [Description("Tiny Messenger - Microsoft Public License (MS-PL)")]
            [Link("https://github.com/grumpydev/TinyMessenger/blob/master/licence.txt")]
            TinyMessenger,
            [Description("Xamarin.Essentials - MIT License")]
            [Link("https://github.com/xamarin/Essentials/blob/master/LICENSE")]
            XamarinEssentials,
            [Description("Xamarin.Forms - MIT License")]
            [Link("https://github.com/xamarin/Xamarin.Forms/blob/master/LICENSE")]
            XamarinForms,
            /// <summary>
            /// Entries from here to the end of the enum exist only in the Android list; the iOS
            /// enum has no counterpart for any of them.
            /// </summary>
            [Description("AndroidX for Xamarin.Android - MIT License")]
            [Link("https://github.com/xamarin/AndroidX/blob/master/LICENSE.md")]
            AndroidXForXamarin,
            /// <summary>
            /// This is the only entry in either enum whose Description names a proprietary licence;
            /// all others name MIT, Apache 2.0 or MS-PL.
            /// </summary>
            [Description("Microsoft ASP.NET Web API Client – Proprietary licence")]
            [Link("https://www.microsoft.com/web/webpi/eula/net_library_eula_ENU.htm")]
            MicrosoftASPNetWebAPI,
            [Description("Current Activity Plugin - MIT License")]
            [Link("https://github.com/jamesmontemagno/CurrentActivityPlugin/blob/master/LICENSE")]
            CurrentActivityPlugin,
            [Description("SharpZipLib – MIT license")]
            [Link("https://github.com/icsharpcode/SharpZipLib/blob/master/LICENSE.txt")]
            SharpZipLib,
            [Description("Xamarin Android Support Components – MIT license")]
            [Link("https://github.com/xamarin/AndroidSupportComponents/blob/master/LICENSE.md")]
            XamarinAndroidSupportComponents,
            [Description("Xamarin Google Play Services & Firebase Components – MIT license")]
            [Link("https://github.com/xamarin/GooglePlayServicesComponents/blob/master/LICENSE.md")]
            XamarinGooglePlayServicesFirebaseComponents
        }

        /// <summary>
        /// Parsed against on every platform other than Android, because HandleNavigateToUrlCommand
        /// falls through to this enum whenever DeviceUtilities.IsAndroid is false. It repeats the
        /// shared libraries and adds CardView and the Google APIs entry, which the Android list
        /// lacks.
        /// </summary>
        public enum LicensesAndAttributionsiOS
        {
            [Description("CardView – MIT License")]
            [Link("https://github.com/AndreiMisiukevich/CardView/blob/master/LICENSE")]
            CardView,
            [Description("FFImageLoading – MIT License")]
            [Link("https://github.com/luberda-molinet/FFImageLoading/blob/master/LICENSE.md")]
            FFImageLoading,
            [Description("Fluent Validation – Apache 2.0 License")]
            [Link("https://github.com/FluentValidation/FluentValidation/blob/main/License.txt")]
            FluentValidation,
            [Description("jsPDF - MIT License")]
            [Link("https://github.com/MrRio/jsPDF/blob/master/README.md")]
            JSPDF,
            [Description("Microsoft .NET Standard - MIT License")]
            [Link("https://github.com/dotnet/standard/blob/release/2.0.0/LICENSE.TXT")]
            DotNetStandardLibrary,
            [Description("Microsoft App Center Crashes - MIT License")]
            [Link("https://licenses.nuget.org/MIT")]
            MicrosoftAppCenterCrashes,
            [Description("Microsoft C# - MIT License")]
            [Link("https://licenses.nuget.org/MIT")]
            MicrosoftCSharp,
            [Description("MVVMCross – Microsoft Public License (MS-PL)")]
            [Link("https://github.com/MvvmCross/MvvmCross/blob/develop/LICENSE")]
            MVVMCross,
            [Description("Newtonsoft Json.NET – MIT License")]
            [Link("https://raw.githubusercontent.com/JamesNK/Newtonsoft.Json/master/LICENSE.md")]
            NewtonsoftJSON,
            [Description("Popup Page Plugin – MIT License")]
            [Link("https://github.com/rotorgames/Rg.Plugins.Popup/blob/develop/LICENSE.md")]
            PopupPagePlugin,
            [Description("Portable Bouncy Castle – MIT License")]
            [Link("https://www.bouncycastle.org/csharp/licence.html")]
            PortableBouncyCastle,
            [Description("SkiaSharp – MIT License")]
            [Link("https://github.com/mono/SkiaSharp/blob/master/LICENSE.md")]
            SkiaSharp,
            [Description("SQLite-net – MIT License")]
            [Link("https://github.com/praeclarum/sqlite-net/blob/master/LICENSE.txt")]
            SQLLiteNet,
            [Description("System.IdentityModel.Tokens.Jwt – MIT License")]
            [Link("https://github.com/AzureAD/azure-activedirectory-identitymodel-extensions-for-dotnet/blob/dev/LICENSE.txt")]
            SystemIdentityModelTokensJwt,
            [Description("Tiny Messenger - Microsoft Public License (MS-PL)")]
            [Link("https://github.com/grumpydev/TinyMessenger/blob/master/licence.txt")]
            TinyMessenger,
            [Description("Xamarin.Essentials - MIT License")]
            [Link("https://github.com/xamarin/Essentials/blob/master/LICENSE")]
            XamarinEssentials,
            [Description("Xamarin.Forms - MIT License")]
            [Link("https://github.com/xamarin/Xamarin.Forms/blob/master/LICENSE")]
            XamarinForms,
            [Description("Xamarin Components for Google APIs for iOS - MIT License")]
            [Link("https://github.com/xamarin/GoogleApisForiOSComponents/blob/master/License.md")]
            GoogleAPIsForIOS
        }

        /// <summary>
        /// The command parameter is the tapped string, passed unchanged to
        /// HandleNavigateToUrlCommand. A new Command object is built on each read of the property.
        /// </summary>
        public ICommand NavigateToUrlCommand => new Command<string>(async linkName => await HandleNavigateToUrlCommand(linkName));

        /// <summary>
        /// Rebuilt on each read. OnPlatform picks one of the two enum types, GetListOfEnumValues
        /// turns it into strings, and the result is wrapped in a fresh ObservableCollection. Adding
        /// to a returned collection therefore has no lasting effect.
        /// </summary>
        public ObservableCollection<string> LicensesAndAttributions =>
            new ObservableCollection<string>(DeviceUtilities
                .OnPlatform(typeof(LicensesAndAttributionsiOS),
                    typeof(LicensesAndAttributionsAndroid))
                .GetListOfEnumValues());
        #endregion

        #region Private Methods

        /// <summary>
        /// Turns a tapped entry back into its enum member and opens that member's link. The string
        /// must be one that EnumExtensions.GetEnumFromString maps to a member of the platform's
        /// enum, and the cast is applied to whatever that helper returns.
        /// </summary>
        private async Task HandleNavigateToUrlCommand(string linkName)
        {
            // The platform is chosen here by IsAndroid, separately from the OnPlatform call that
            // built the list; both choices must agree, or a tapped string is looked up in the
            // wrong enum.
            if (DeviceUtilities.IsAndroid)
            {
                await AppNavigation.OpenInAppBrowser(
                    ((LicensesAndAttributionsAndroid) EnumExtensions.GetEnumFromString(typeof(LicensesAndAttributionsAndroid), linkName))
                    .GetLink());
            }
            else
            {
                // Every platform other than Android resolves against the iOS enum.
                await AppNavigation.OpenInAppBrowser(
                    ((LicensesAndAttributionsiOS) EnumExtensions.GetEnumFromString(typeof(LicensesAndAttributionsiOS), linkName))
                    .GetLink());
            }
        }

        #endregion
    }
}

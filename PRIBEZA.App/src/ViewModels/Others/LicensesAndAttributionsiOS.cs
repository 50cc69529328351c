/*
 * Lists the third-party components credited on iOS as an enum, one member per component. Each
 * member carries a Description attribute with the display text (component and license name) and a
 * Link attribute with the address of the license text. Attributes on enum members can only be read
 * through reflection, so any screen listing these entries has to fetch both attributes that way to
 * show the text and open the link.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Others
{
    /// <summary>
    /// No member sets a value, so the compiler numbers them 0 to 15 in declaration order. Inserting
    /// a member shifts every value after it, which matters wherever these values are stored or
    /// compared as numbers.
    /// </summary>
    public enum LicensesAndAttributionsiOS
    {
        /// <summary>
        /// Each entry needs both attributes, because a member added without them has no text or
        /// link to read.
        /// </summary>
        [Description("Xamarin.Forms - MIT License")]
        [Link("https://github.com/xamarin/Xamarin.Forms/blob/master/LICENSE")]
        XamarinForms,
        [Description("Xamarin.iOS - MIT License")]
        [Link("https://github.com/xamarin/xamarin-macios/blob/master/LICENSE")]
        XamariniOS,
        [Description("Xamarin.Essentials - MIT License")]
        [Link("https://github.com/xamarin/Essentials/blob/master/LICENSE")]
        XamarinEssentials,
        [Description("Xamarin.Build.Download - MIT License")]
        [Link("https://github.com/xamarin/XamarinComponents/blob/master/Util/Xamarin.Build.Download/LICENSE")]
        XamarinBuildDownload,
        [Description("SQLitePCL.raw – Apache License")]
        [Link("https://raw.githubusercontent.com/ericsink/SQLitePCL.raw/master/LICENSE.TXT")]
        SQLLitePCL,
        [Description("SQLite-net – MIT License")]
        [Link("https://raw.githubusercontent.com/praeclarum/sqlite-net/master/LICENSE.md")]
        SQLLiteNet,
        [Description("MVVMCross – Microsoft Public License (MS-PL)")]
        [Link("https://opensource.org/licenses/ms-pl.html")]
        MVVMCross,
        [Description("Newtonsoft Json.NET – MIT License")]
        [Link("https://raw.githubusercontent.com/JamesNK/Newtonsoft.Json/master/LICENSE.md")]
        NewtonsoftJSON,
        [Description("TinyMessenger - Microsoft Public License (MS-PL)")]
        [Link("https://github.com/grumpydev/TinyMessenger/blob/master/licence.txt")]
        TinyMessenger,
        [Description("Xamarin.iOS Google Maps SDK - MIT License")]
        [Link("https://github.com/xamarin/GoogleApisForiOSComponents/blob/master/Google.Maps/component/License.md")]
        XamariniOSGoogleMaps,
        [Description("jsPDF - MIT License")]
        [Link("https://github.com/MrRio/jsPDF/blob/master/README.md")]
        JSPDF,
        [Description(".NET Standard Library - MIT License")]
        [Link("https://github.com/dotnet/standard/blob/master/LICENSE.TXT")]
        DotNetStandardLibrary,
        [Description("Rg.Plugins.Popup – MIT License")]
        [Link("https://github.com/rotorgames/Rg.Plugins.Popup/blob/master/LICENSE.md")]
        RGPluginPopup,
        [Description("Xamarin.Firebase.iOS.Analytics")]
        [Link("https://github.com/xamarin/GoogleApisForiOSComponents/tree/master/source/Firebase/Analytics")]
        XamarinFirebaseiOS,
        [Description("Azure Active Directory IdentityModel Extensions for .NET – MIT License")]
        [Link("https://github.com/AzureAD/azure-activedirectory-identitymodel-extensions-for-dotnet/blob/dev/LICENSE.txt")]
        AzureActiveDirectoryIdentityModelExtensions,
        /// <summary>
        /// Last member, value 15. The trailing comma after it is allowed by C# and lets new entries
        /// be appended without editing this line.
        /// </summary>
        [Description("Portable.BouncyCastle – MIT License")]
        [Link("https://www.bouncycastle.org/csharp/licence.html")]
        PortableBouncyCastle,
    }
}

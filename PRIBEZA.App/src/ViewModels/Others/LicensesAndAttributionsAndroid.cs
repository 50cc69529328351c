/*
 * Lists third-party components for attribution. Each member pairs a Description holding the
 * component and license name with a Link attribute holding the license address. The 22 members
 * take values 0 to 21 by declaration order. Because both strings sit on the member itself,
 * reordering members moves each label and address together while renumbering them.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.ViewModels.Others
{
    public enum LicensesAndAttributionsAndroid
    {
        /// <summary>
        /// XamarinForms is the zero value, so an unassigned value of this enum refers to its entry.
        /// </summary>
        [Description("Xamarin.Forms - MIT License")]
        [Link("https://github.com/xamarin/Xamarin.Forms/blob/master/LICENSE")]
        XamarinForms,

        [Description("Xamarin.Android - MIT License")]
        [Link("https://github.com/xamarin/xamarin-android/blob/master/LICENSE")]
        XamarinAndroid,

        [Description("Xamarin.Essentials - MIT License")]
        [Link("https://github.com/xamarin/Essentials/blob/master/LICENSE")]
        XamarinEssentials,

        /// <summary>
        /// Member names are identifiers only; renaming one leaves its Description and Link
        /// untouched, and editing a Description leaves the name alone.
        /// </summary>
        [Description("SQLitePCL.raw – Apache License")]
        [Link("https://raw.githubusercontent.com/ericsink/SQLitePCL.raw/master/LICENSE.TXT")]
        SQLLitePCL,

        [Description("SQLite-net – MIT License")]
        [Link("https://raw.githubusercontent.com/praeclarum/sqlite-net/master/LICENSE.md")]
        SQLLiteNet,

        /// <summary>
        /// MVVMCross is value 5; inserting an entry above it would make it 6 and shift all later
        /// entries too.
        /// </summary>
        [Description("MVVMCross – Microsoft Public License (MS-PL)")]
        [Link("https://opensource.org/licenses/ms-pl.html")]
        MVVMCross,

        [Description("Newtonsoft Json.NET – MIT License")]
        [Link("https://raw.githubusercontent.com/JamesNK/Newtonsoft.Json/master/LICENSE.md")]
        NewtonsoftJSON,

        [Description("TinyMessenger - Microsoft Public License (MS-PL)")]
        [Link("https://github.com/grumpydev/TinyMessenger/blob/master/licence.txt")]
        TinyMessenger,

        /// <summary>
        /// Every member here carries exactly one Description and one Link, and new entries should
        /// follow the same pair.
        /// </summary>
        [Description("Xamarin Google Play Services Components - MIT License")]
        [Link("https://github.com/xamarin/GooglePlayServicesComponents/blob/master/LICENSE.md")]
        XamarinGooglePlayServices,

        [Description("AndroidX for Xamarin.Android - MIT License")]
        [Link("https://github.com/xamarin/AndroidX/blob/master/LICENSE.md")]
        AndroidXForXamarin,

        [Description("jsPDF - MIT License")]
        [Link("https://github.com/MrRio/jsPDF/blob/master/README.md")]
        JSPDF,

        /// <summary>
        /// The member name starts with DotNet because a C# identifier cannot begin with the period
        /// in its label.
        /// </summary>
        [Description(".NET Standard Library - MIT License")]
        [Link("https://github.com/dotnet/standard/blob/master/LICENSE.TXT")]
        DotNetStandardLibrary,

        [Description("Current Activity Plugin - MIT License")]
        [Link("https://github.com/jamesmontemagno/CurrentActivityPlugin/blob/master/LICENSE")]
        CurrentActivityPlugin,

        [Description("Microsoft ASP.NET Web API Client Libraries – Apache License")]
        [Link("https://github.com/aspnet/AspNetWebStack/blob/master/LICENSE.txt")]
        MicrosoftASPNetWebAPI,

        [Description("SharpZipLib.Portable – MIT license")]
        [Link("https://icsharpcode.github.io/SharpZipLib/#license")]
        SharpZipLib,

        [Description("Fluent Validation – Apache License")]
        [Link("https://github.com/FluentValidation/FluentValidation/blob/master/License.txt")]
        FluentValidation,

        [Description("FFImageLoading – MIT License")]
        [Link("https://github.com/luberda-molinet/FFImageLoading/blob/master/LICENSE.md")]
        FFImageLoading,

        [Description("SkiaSharp – MIT License")]
        [Link("https://github.com/mono/SkiaSharp/blob/master/LICENSE.md")]
        SkiaSharp,

        [Description("Rg.Plugins.Popup – MIT License")]
        [Link("https://github.com/rotorgames/Rg.Plugins.Popup/blob/master/LICENSE.md")]
        RGPluginPopup,

        [Description("Xamarin.Firebase.Analytics for Android")]
        [Link("https://github.com/xamarin/GooglePlayServicesComponents")]
        XamarinFirebaseAndroid,

        [Description("Azure Active Directory IdentityModel Extensions for .NET – MIT License")]
        [Link("https://github.com/AzureAD/azure-activedirectory-identitymodel-extensions-for-dotnet/blob/dev/LICENSE.txt")]
        AzureActiveDirectoryIdentityModelExtensions,

        /// <summary>
        /// PortableBouncyCastle is the last member, value 21; append new components after it to
        /// keep existing values fixed.
        /// </summary>
        [Description("Portable.BouncyCastle – MIT License")]
        [Link("https://www.bouncycastle.org/csharp/licence.html")]
        PortableBouncyCastle
    }
}

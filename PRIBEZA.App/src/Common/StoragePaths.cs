using System.IO;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Common
{
    #region Public Classes
    /// <summary>
    /// The folders the app keeps its files in, under the device's document and temporary folders.
    /// </summary>
    public static class StoragePaths
    {
        /// <summary>
        /// The photos attached to myDeductions records.
        /// </summary>
        public static string MyDeductionsPhotoPath => Path.Combine(ServiceUtilities.FileSystem.DocumentPath, "MyDeductionsPhotos");

        /// <summary>
        /// The files downloaded by the in-app browser.
        /// </summary>
        public static string WebViewDownloadTempPath => Path.Combine(ServiceUtilities.FileSystem.TempPath, "WebViewDownloads");

        /// <summary>
        /// The notices of assessment opened for viewing.
        /// </summary>
        public static string NoticeOfAssessmentTempPath => Path.Combine(ServiceUtilities.FileSystem.TempPath, "NoticeOfAssessment");
    }
    #endregion
}

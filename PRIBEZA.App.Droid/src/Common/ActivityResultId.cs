// ReSharper disable once CheckNamespace
namespace PRIBEZA.App.Droid.Common
{
    /// <summary>
    /// Defines the result Ids for <see cref="Android.App.Activity"/> calls made from <see cref="Android.App.Fragment"/> classes
    /// </summary>
    internal enum ActivityResultId
    {
        /// <summary>
        /// The values must stay unique, since each one tells apart the result that comes back for a
        /// different request.
        /// </summary>
        GoogleDriveSignInRequest = 1,
        GoogleDriveTokenResolutionRequest = 2,
        FileChooser = 3,
    }
}

using System;
using System.Threading.Tasks;

namespace PRIBEZA.App.Services.Interfaces
{
    public interface IPhotoService
    {
        bool IsCameraAvailable();

        bool IsCameraAppInstalled();

        Task<bool> HasCameraPermission();

        Task<bool> HasPhotoPermission();

        /// <summary>
        /// Starts the camera to capture a photo.
        /// </summary>
        /// <param name="destination">The path to save the image file.</param>
        /// <param name="compress">If true, compress image after capture.</param>
        /// <param name="maximumSize">If 0 no size check is performed.</param>
        /// <returns>PhotoResult</returns>
        Task<PhotoResult> TakePhoto(string destination, bool compress = false, long maximumSize = 0);

        /// <summary>
        /// Starts an activity to choose a photo from the gallery.
        /// </summary>
        /// <param name="destination">The path to save the image file.</param>
        /// <param name="compress">If true, compress image after capture.</param>
        /// <param name="maximumSize">If 0 no size check is performed.</param>
        /// <returns>PhotoResult</returns>
        Task<PhotoResult> ChoosePhoto(string destination, bool compress = false, long maximumSize = 0);

        /// <summary>
        /// Expects an image file that is at least 304 px x 168 px.
        /// Puts a copy of the thumbnail in the download folder and generates the custom attribute on the file.
        /// </summary>
        void GenerateThumbnail(string source, string destination);

        /// <summary>
        /// deleteAction is optional. It returns Task&lt;bool&gt;, so the delete step is
        /// asynchronous and yields a yes or no outcome.
        /// </summary>
        void DisplayPhoto(string source, Func<Task<bool>> deleteAction = null);
    }

    /// <summary>
    /// Values are implicit, 0 to 3 in declaration order, so Saved is also default(PhotoResult). An
    /// unset result reads as success.
    /// </summary>
    public enum PhotoResult
    {
        Saved,
        Failed,
        /// <summary>
        /// Only reachable when maximumSize is non-zero, since 0 turns the size check off.
        /// </summary>
        ExceededSizeLimit,
        Cancelled
    }
}

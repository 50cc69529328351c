// Stands in for PRIBEZA.App.Droid's PhotoService_Android (camera, gallery, photo viewer): the
// machine has no camera, so taking or choosing a photo asks for the path of an image file, which is
// copied in.
using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Services.Interfaces;
using Xamarin.Forms;

namespace PRIBEZA.App.Linux.Services
{
    /// <summary>
    /// Photos from image files on this machine.
    /// </summary>
    public class PhotoService_Linux : IPhotoService
    {
        public bool IsCameraAvailable() => true;

        public bool IsCameraAppInstalled() => true;

        public Task<bool> HasCameraPermission() => Task.FromResult(true);

        public Task<bool> HasPhotoPermission() => Task.FromResult(true);

        public Task<PhotoResult> TakePhoto(string destination, bool compress = false, long maximumSize = 0) => GetPhoto("Take photo", destination, maximumSize);

        public Task<PhotoResult> ChoosePhoto(string destination, bool compress = false, long maximumSize = 0) => GetPhoto("Choose photo", destination, maximumSize);

        /// <summary>
        /// The thumbnail is the image itself; nothing here resizes images.
        /// </summary>
        public void GenerateThumbnail(string source, string destination)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Copy(source, destination, true);
        }

        /// <summary>
        /// Shows the photo's path, with a choice to delete it when the caller allows.
        /// </summary>
        public void DisplayPhoto(string source, Func<Task<bool>> deleteAction = null) => Device.BeginInvokeOnMainThread(async () =>
        {
            if (deleteAction == null)
            {
                await Application.Current.MainPage.DisplayAlert("Photo", source, "Close");
            }
            else if (!await Application.Current.MainPage.DisplayAlert("Photo", source, "Close", "Delete"))
            {
                await deleteAction();
            }
        });

        private static async Task<PhotoResult> GetPhoto(string title, string destination, long maximumSize)
        {
            var source = await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayPromptAsync(title, "Path of an image file"));
            if (string.IsNullOrWhiteSpace(source))
            {
                return PhotoResult.Cancelled;
            }
            if (!File.Exists(source))
            {
                return PhotoResult.Failed;
            }
            if (maximumSize > 0 && new FileInfo(source).Length > maximumSize)
            {
                return PhotoResult.ExceededSizeLimit;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            File.Copy(source, destination, true);
            return PhotoResult.Saved;
        }
    }
}

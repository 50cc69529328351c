/*
 * Starts the app's photo activity to take or pick an image and waits for its result. It also makes
 * fixed-size JPEG thumbnails and opens a viewer activity for a saved photo. Options are handed to
 * those activities through static members that are set just before each activity starts. Capture
 * and pick share GetPhoto, which subscribes a one-shot handler to PhotoActivity.Completed, awaits
 * it, and then waits for the activity to leave the foreground.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using PRIBEZA.App.Droid.Activities;
using PRIBEZA.App.Droid.Extensions;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PRIBEZA.App.Droid.Services
{
    internal class PhotoService_Android : IPhotoService
    {
        /// <summary>
        /// Resolved on every access, which the polling loop in GetPhoto relies on to notice when
        /// the activity changes.
        /// </summary>
        private Context Context => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        public bool IsCameraAvailable()
        {
            return Context.PackageManager.HasSystemFeature(Android.Content.PM.PackageManager.FeatureCamera);
        }

        public bool IsCameraAppInstalled()
        {
            // Above API level 29 the camera app is assumed to be present, without querying the
            // package manager.
            if ((int)Build.VERSION.SdkInt > 29)
            {
                return true;
            }

            // MatchDefaultOnly limits the query to activities that accept the default category,
            // which is the set an implicit StartActivity can reach.
            var availableActivities = Context.PackageManager.QueryIntentActivities(new Intent(Android.Provider.MediaStore.ActionImageCapture), Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
            return (availableActivities != null && availableActivities.Any());
        }

        public Task<bool> HasCameraPermission()
        {
            throw new NotImplementedException();
        }

        public Task<bool> HasPhotoPermission()
        {
            throw new NotImplementedException();
        }

        public async Task<PhotoResult> TakePhoto(string destination, bool compress = false, long maximumSize = 0)
        {
            var result = await GetPhoto(Android.Provider.MediaStore.ActionImageCapture, destination, compress, maximumSize);
            return result;
        }

        public async Task<PhotoResult> ChoosePhoto(string destination, bool compress = false, long maximumSize = 0)
        {
            var result = await GetPhoto(Intent.ActionPick, destination, compress, maximumSize);
            return result;
        }

        private async Task<PhotoResult> GetPhoto(string action, string destination, bool compress = false, long maximumSize = 0)
        {
            try
            {
                var taskCompletionSource = new TaskCompletionSource<PhotoResult>();

                // The handler removes itself after the first completion, so a later Completed
                // event cannot reach this task.
                void handler(object sender, PhotoResultEventArgs e)
                {
                    taskCompletionSource.TrySetResult(e.Result);
                    PhotoActivity.Completed -= handler;
                }

                // The handler and the static options are set before StartActivity so the activity
                // can read them when it starts.
                PhotoActivity.Completed += handler;
                PhotoActivity.Action = action;
                PhotoActivity.Destination = destination;
                PhotoActivity.Compress = compress;
                PhotoActivity.MaximumSize = maximumSize;

                // Start activity
                using Intent intent = new(Context, typeof(PhotoActivity));
                Context.StartActivity(intent.AddFlags(ActivityFlags.NoAnimation));

                var result = await taskCompletionSource.Task;
                // After the result arrives, this polls every 500 ms until the current activity is
                // no longer PhotoActivity, so the caller continues only once that activity has
                // closed.
                while (Context.GetType() == typeof(PhotoActivity))
                {
                    await Task.Delay(500);
                }

                return result;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // Any failure, including one while starting the activity, is logged and reported
                // as Unknown instead of being thrown.
                return PhotoResult.Unknown;
            }
        }

        public void GenerateThumbnail(string source, string destination)
        {
            try
            {
                // Set the desired thumbnail dimensions
                const int thumbnailWidth = 500;
                const int thumbnailHeight = 500;

                var directoryName = ServiceUtilities.FileSystem.GetDirectoryName(destination);
                ServiceUtilities.FileSystem.DirectoryCreate(directoryName);
                // The first pass reads only the image dimensions and allocates no pixels. The
                // sample size is then computed from those dimensions and the 500 by 500 target.
                var bitmapOptions = new BitmapFactory.Options { InJustDecodeBounds = true };
                BitmapFactory.DecodeFile(source, bitmapOptions);
                bitmapOptions.InSampleSize = bitmapOptions.CalculateInSampleSize(thumbnailWidth, thumbnailHeight);
                // With an InSampleSize of 4, for example, a 4000 by 3000 image decodes at 1000 by
                // 750, because each dimension is divided by the sample size.
                bitmapOptions.InJustDecodeBounds = false;

                // Decode the full bitmap with the calculated sample size
                using var fullBitmap = BitmapFactory.DecodeFile(source, bitmapOptions);

                // Calculate the dimensions for the thumbnail
                using var thumbnail = fullBitmap.Resize(thumbnailWidth, thumbnailHeight);

                // save new image to the given destination
                using var stream = File.Open(destination, FileMode.Create, FileAccess.ReadWrite);
                // A quality of 100 is the highest JPEG quality setting.
                thumbnail.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                stream.Close();

                // Recycle to free up memory
                thumbnail.Recycle();
                fullBitmap.Recycle();
                GC.Collect();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // Unlike the other methods here, a thumbnail failure is rethrown after it is
                // logged.
                throw;
            }
        }



        public void DisplayPhoto(string source, Func<Task<bool>> deleteAction = null)
        {
            try
            {
                // The viewer reads its file path and optional delete callback from these static
                // members, so they must be set before the viewer starts.
                PhotoViewerActivity.Filepath = source;
                PhotoViewerActivity.DeleteAction= deleteAction;
                Context.StartActivity(typeof(PhotoViewerActivity));
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

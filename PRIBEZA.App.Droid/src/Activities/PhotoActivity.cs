/*
 * Takes or picks a photo and leaves it as a file at Destination, reporting a PhotoResult through
 * the static Completed event. Callers set the static Action, Destination, Compress and MaximumSize
 * fields before starting the activity. OnCreate launches the camera, the picker or any other
 * action. OnActivityResult copies the returned image to Destination when it is not already there.
 * The file is then checked against MaximumSize and rewritten by Rotate or RotateAndResize to undo
 * its EXIF orientation, after which Finish(PhotoResult) raises Completed and closes; errors at
 * either stage are logged and reported as NotSaved.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using PRIBEZA.App.Droid.Extensions;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Utilities.ServiceUtilities;
using AndroidX.Core.Content;
using File = Java.IO.File;

namespace PRIBEZA.App.Droid.Activities
{
    [Activity(Label = "", Theme = "@android:style/Theme.Translucent.NoTitleBar")]
    public class PhotoActivity : Activity
    {
        /// <summary>
        /// Intent action to launch. MediaStore.ActionImageCapture and Intent.ActionPick get special
        /// handling; any other value is started as a bare intent.
        /// </summary>
        public static string Action;
        public static string Destination;
        /// <summary>
        /// When true, files of at least 1,000,000 bytes are downscaled to a 1024 by 1024 target.
        /// </summary>
        public static bool Compress;
        /// <summary>
        /// Byte limit for the final file; 0 or below turns the check off.
        /// </summary>
        public static long MaximumSize;

        public static event EventHandler<PhotoResultEventArgs> Completed;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // The parent directory is created first so that the camera or the later copy can
                // write to Destination.
                var directory = FileSystem.GetDirectoryName(Destination);
                FileSystem.DirectoryCreate(directory);

                using (var intent = new Intent(Action))
                {
                    if (Action == MediaStore.ActionImageCapture)
                    {
                        var file = new File(Destination);
                        // The authority must match the FileProvider declared for this package;
                        // otherwise GetUriForFile throws and the catch reports NotSaved.
                        var uri = FileProvider.GetUriForFile(
                            this,
                            Application.Context.PackageName + ".fileprovider",
                            file);
                        // Each app that can handle the capture intent is granted read and write
                        // access to the URI, since the chooser lets the user pick any of them.
                        var resInfos = PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                        foreach (var item in resInfos)
                        {
                            GrantUriPermission(item.ActivityInfo.PackageName, uri, ActivityFlags.GrantWriteUriPermission | ActivityFlags.GrantReadUriPermission);
                        }
                        intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                        intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
                        // The camera writes the full image to this URI, so Destination already
                        // holds the photo when the result comes back.
                        intent.PutExtra(MediaStore.ExtraOutput, uri);
                        StartActivityForResult(Intent.CreateChooser(intent, "Take a new photo"), 0);
                    }
                    else if (Action == Intent.ActionPick)
                    {
                        intent.SetType("image/*");
                        StartActivityForResult(Intent.CreateChooser(intent, "Select a photo"), 0);
                    }
                    else
                    {
                        StartActivityForResult(intent, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is logged and reported as NotSaved, which also closes the
                // activity.
                Logging.LogError(ex);
                Finish(PhotoResult.NotSaved);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);                
                if (resultCode == Result.Ok)
                {
                    // A null Data, as when a camera wrote to ExtraOutput, or a URI whose path
                    // equals Destination means the file is already in place and nothing is copied.
                    if (data?.Data != null && data.Data.Path != Destination)
                    {
                        // Content URIs cannot be opened as file paths, so they are read through
                        // ContentResolver; other URIs are copied from their string form.
                        if (data.Data.Scheme == "content")
                        {
                            using (var stream = ContentResolver.OpenInputStream(data.Data))
                            {
                                FileSystem.FileCopy(stream, Destination, true);
                            }
                        }
                        else
                        {
                            FileSystem.FileCopy(data.Data.ToString(), Destination, false);
                        }
                    }

                    // Example: with MaximumSize 5,000,000, a 6,200,000-byte file is deleted and
                    // SizeExceeded is reported. With MaximumSize 0, any size passes.
                    var size = FileSystem.GetFileSize(Destination);
                    if (MaximumSize > 0 && size > MaximumSize)
                    {
                        FileSystem.FileDelete(Destination);
                        Finish(PhotoResult.SizeExceeded);
                        return;
                    }

                    // Example: with Compress on, a 2,400,000-byte photo is downscaled and rotated,
                    // while a 900,000-byte photo is only rotated.
                    if (Compress && size >= 1000000)
                    {
                        RotateAndResize();
                    }
                    else
                    {
                        Rotate();
                    }

                    Finish(PhotoResult.Saved);
                }
                else if (resultCode == Result.Canceled)
                {
                    Finish(PhotoResult.Cancelled);
                }
                else
                {
                    Finish(PhotoResult.NotSaved);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                Finish(PhotoResult.NotSaved);
            }
        }

        public override void Finish()
        {
            try
            {
                base.Finish();
                OverridePendingTransition(0, 0);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Raises Completed with a null sender before closing; exceptions from handlers are logged
        /// and not rethrown.
        /// </summary>
        private void Finish(PhotoResult result)
        {
            try
            {
                Completed?.Invoke(null, new PhotoResultEventArgs { Result = result });
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Decodes the full image but rewrites Destination only when EXIF reports a rotation; with
        /// rotation 0 the file is left as it was.
        /// </summary>
        private void Rotate()
        {
            using (var exif = new ExifInterface(Destination))
            using (var original = BitmapFactory.DecodeFile(Destination))
            {
                var rotation = CalculateRotation(exif);
                if (rotation != 0)
                {
                    RotateBitmap(original, rotation);
                }
                original.Recycle();
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Reads only the image bounds first, picks a sample size for a 1024 by 1024 target, then
        /// decodes the reduced bitmap and resizes it. Destination is always overwritten as a
        /// quality-100 JPEG, through RotateBitmap when EXIF calls for a rotation.
        /// </summary>
        private void RotateAndResize()
        {
            const int width = 1024;
            const int height = 1024;

            using (var exif = new ExifInterface(Destination))
            {
                // With InJustDecodeBounds set, DecodeFile fills only the dimensions in options and
                // returns no bitmap, so the full image is not loaded here.
                var options = new BitmapFactory.Options {InJustDecodeBounds = true};
                BitmapFactory.DecodeFile(Destination, options);
                options.InSampleSize = BitmapFactoryOptionsExtensions.CalculateInSampleSize(options, width, height);
                // Must be reset so that the next DecodeFile returns pixels decoded with the chosen
                // InSampleSize.
                options.InJustDecodeBounds = false;

                using (var original = BitmapFactory.DecodeFile(Destination, options))
                using (var resized = original.Resize(width, height))
                {
                    // The EXIF data was opened from the source file before anything is
                    // overwritten, so the rotation reflects the original photo.
                    var rotation = CalculateRotation(exif);
                    if (rotation != 0)
                    {
                        RotateBitmap(resized, rotation);
                    }
                    else
                    {
                        using (var stream = System.IO.File.Open(Destination, FileMode.Create, FileAccess.ReadWrite))
                        {
                            resized.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                            stream.Close();
                        }
                    }

                    resized.Recycle();
                    original.Recycle();
                }
            }
            System.GC.Collect();
        }

        /// <summary>
        /// Maps the EXIF orientation tag to 0, 90, 180 or 270 degrees. A missing tag reads as
        /// Normal, and mirrored or transposed values, a null exif and any read error all give 0,
        /// which leaves the image unrotated.
        /// </summary>
        private int CalculateRotation(ExifInterface exif)
        {
            try
            {
                if (exif == null)
                {
                    return 0;
                }
                var orientation = (Android.Media.Orientation) exif.GetAttributeInt(ExifInterface.TagOrientation, (int) Android.Media.Orientation.Normal);
                switch (orientation)
                {
                    case Android.Media.Orientation.Rotate90:
                        return 90;
                    case Android.Media.Orientation.Rotate180:
                        return 180;
                    case Android.Media.Orientation.Rotate270:
                        return 270;
                    default:
                        return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Writes the rotated copy over Destination as a quality-100 JPEG; the caller still owns
        /// and recycles the source bitmap.
        /// </summary>
        private void RotateBitmap(Bitmap image, int rotation)
        {
            using (var rotated = image.Rotate(rotation))
            {
                using (var stream = System.IO.File.Open(Destination, FileMode.Create, FileAccess.ReadWrite))
                {
                    rotated.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                    stream.Close();
                }
                rotated.Recycle();
            }
        }
    }

    /// <summary>
    /// Carries the outcome passed to Completed handlers.
    /// </summary>
    public class PhotoResultEventArgs : EventArgs
    {
        public PhotoResult Result { get; set; }
    }
}

/*
 * Shows the image at the static Filepath, or a "Photo removed" layout with the file name when the
 * file no longer exists. A delete button appears only when the static DeleteAction is set. The
 * default action bar home icon is swapped for a close icon, and the home and back paths clear the
 * image before Finish. OnResume reports the screen view and load time to analytics once, Finish
 * re-sends the screen view of the page underneath, and OnDestroy frees the image view's memory.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Droid.Views;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Utilities.ServiceUtilities;
using AndroidX.Core.Content;

namespace PRIBEZA.App.Droid.Activities
{
    [Activity(Label = "", Theme = "@style/PhotoViewerStyle", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class PhotoViewerActivity : Activity
    {
        /// <summary>
        /// Both static fields are read on creation and menu setup, so they must be set before the
        /// activity starts; a null DeleteAction hides the delete menu.
        /// </summary>
        public static string Filepath;
        public static Func<Task<bool>> DeleteAction;
        
        /// <summary>
        /// Started at the top of OnCreate and set to null after the first reported load, so later
        /// resumes do not report load time again.
        /// </summary>
        private Stopwatch _screenTimer;

        private ScaleImageView _imageView;
        private TextView _labelFileName;
        private TextView _labelMissingText;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                _screenTimer = Stopwatch.StartNew();

                base.OnCreate(savedInstanceState);

                ActionBar.SetDisplayHomeAsUpEnabled(true);

                // When the file is gone, _imageView stays null, which is why later calls use
                // null-conditional access.
                if (!FileSystem.FileExists(Filepath))
                {
                    SetContentView(Resource.Layout.PhotoViewerMissingView);

                    _labelMissingText = FindViewById<TextView>(Resource.Id.label_fileName_missing);
                    _labelMissingText.Text = "Photo removed:";
                    _labelFileName = FindViewById<TextView>(Resource.Id.label_fileName);
                    _labelFileName.Text = FileSystem.GetFileName(Filepath);
                }
                else
                {
                    SetContentView(Resource.Layout.PhotoViewerView);
                    _imageView = FindViewById<ScaleImageView>(Resource.Id.image);
                    _imageView.SetImageURI(Android.Net.Uri.Parse(Filepath));
                }

                // The home icon is hidden, and the sibling just before it in the same parent is
                // shown as the close button. If that sibling is not an ImageView, the cast throws
                // and the error is only logged.
                var originalNavigationIcon = (ImageView) FindViewById(Android.Resource.Id.Home);
                var relativeLayout = originalNavigationIcon.Parent;
                var originalIndex = ((ViewGroup)relativeLayout).IndexOfChild(originalNavigationIcon);
                originalNavigationIcon.ImageAlpha = 0;
                originalNavigationIcon.Visibility = ViewStates.Gone;

                var displayMetrics = Resources.DisplayMetrics;
                // Padding is converted from dp to pixels; at density 2.0 this gives 40 px on the
                // left and 20 px on the right.
                var left = (int)(20 * displayMetrics.Density);
                var right = (int)(10 * displayMetrics.Density);

                var navigationClose = ((ImageView)((ViewGroup)relativeLayout).GetChildAt(originalIndex - 1));
                navigationClose.Visibility = ViewStates.Visible;
                navigationClose.ImageAlpha = 255;
                navigationClose.SetPadding(left, 0, right, 0);
                navigationClose.SetImageDrawable(ContextCompat.GetDrawable(this, Resource.Drawable.ic_clear_white_24dp));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                var context = new AnalyticsContext(typeof(PhotoViewerActivity), "myDeductions Photo Viewer", FeatureName.MyDeductions, null);
                // The timer is stopped only when the screen view event was sent; otherwise a later
                // resume can still report the load time measured from OnCreate.
                if (AnalyticsUtilities.SendScreenViewEvent(context) && _screenTimer != null)
                {
                    _screenTimer.Stop();
                    var duration = _screenTimer.ElapsedMilliseconds;
                    _screenTimer = null;
                    AnalyticsUtilities.SendScreenLoadEvent(context, duration);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override void OnBackPressed()
        {
            try
            {
                base.OnBackPressed();
                _imageView?.SetImageURI(null);
                Finish();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                // Only the image layout sets _imageView, so the missing-file layout skips this
                // cleanup.
                if (_imageView != null)
                {
                    _imageView.CleanMemory();
                    _imageView.Dispose();
                    _imageView = null;
                }
                System.GC.Collect(1);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override void Finish()
        {
            try
            {
                base.Finish();

                // After closing, the screen view of the page now showing is sent again when that
                // page implements IAnalyticsContext.
                if (AppNavigation.CurrentPage is IAnalyticsContext page)
                {
                    AnalyticsUtilities.SendScreenViewEvent(page.AnalyticsContext);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            try
            {
                // The remove button is inflated only when a delete handler exists, so the remove
                // branch in OnOptionsItemSelected runs only with DeleteAction set.
                if (DeleteAction != null)
                {
                    using (var inflater = new MenuInflater(this))
                    {
                        inflater.Inflate(Resource.Menu.top_nav_menu_standard, menu);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            try
            {
                // The home item is the close icon set up in OnCreate.
                if (item.ItemId == Android.Resource.Id.Home)
                {
                    _imageView?.SetImageURI(null);
                    Finish();
                    return true;
                }
                if (item.ItemId == Resource.Id.menu_btn_remove)
                {
                    // The delete handler runs asynchronously on the main thread, and the viewer
                    // closes only if it returns true. Returning true below marks the item handled
                    // without waiting for the handler.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            if (await DeleteAction?.Invoke())
                            {
                                Finish();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logging.LogError(ex);
                        }
                    });
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}

/*
 * Shows a PDF as a vertical list of page images in a RecyclerView, using Android's PdfRenderer.
 * LoadFile copies the source, either an app asset or a file path, into an app-private file with a
 * fixed name. It opens that copy through the File wrapper and installs a new Adapter, then closes
 * the renderer it replaces. The adapter renders a page bitmap on bind, frees it when the row
 * leaves the window, and renders it again if needed when the row returns. Dispose closes the
 * renderer and deletes the copy.
 */
using System;
using System.ComponentModel;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Droid.Renderers;
using PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(CustomPdfView), typeof(CustomPdfViewRenderer))]
namespace PRIBEZA.App.Droid.Renderers
{
    /// <summary>
    /// Custom renderer to display a PDF view using a recycler view and Android PdfRenderer API.
    /// </summary>
    public class CustomPdfViewRenderer : ViewRenderer<CustomPdfView, RecyclerView>
    {
        /// <summary>
        /// Name inside the app's private files directory; every instance of this renderer uses the
        /// same name.
        /// </summary>
        private const string OUTPUT_FILENAME = "_pdfViewerOutput.pdf";

        /// <summary>
        /// Wrapper for the document currently shown; closed when it is replaced or when the
        /// renderer is disposed.
        /// </summary>
        private File _pdfFile;

        public CustomPdfViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CustomPdfView> e)
        {
            try
            {
                base.OnElementChanged(e);

                if (e.NewElement != null)
                {
                    // The RecyclerView is created once; later element changes reuse it and only
                    // reload the file.
                    if (Control == null)
                    {
                        var recyclerView = new RecyclerView(Context);
                        // Vertical layout, not reversed, so page 0 is at the top.
                        recyclerView.AddItemDecoration(new ItemDecoration());
                        recyclerView.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Vertical, false));
                        SetNativeControl(recyclerView);
                    }

                    LoadFile();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);

                // Reload the PDF if the file path is changed
                if (e.PropertyName == CustomPdfView.FilePathProperty.PropertyName)
                {
                    LoadFile();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private void LoadFile()
        {
            try
            {
                // A null or empty path leaves the current document and adapter as they are.
                var filePath = Element?.FilePath;

                if (!string.IsNullOrEmpty(filePath))
                {
                    DeleteOutputFile();

                    Stream inputStream;

                    // Android assets cannot be loaded with the file system
                    // The path will need the 'asset' string replaced
                    if (filePath.StartsWith(FileSystem.AssetPath))
                    {
                        // Strips the prefix so the rest is an asset-relative name, e.g. AssetPath
                        // + "docs/a.pdf" opens "docs/a.pdf".
                        inputStream = Context.Assets.Open(filePath.Replace(FileSystem.AssetPath, ""));
                    }
                    else
                    {
                        inputStream = System.IO.File.OpenRead(filePath);
                    }

                    // We need to read to a new file for it to be used to create the renderer properly
                    using (var inputFileStream = Context.OpenFileOutput(OUTPUT_FILENAME, Android.Content.FileCreationMode.Private))
                    {
                        // The source stream is copied in full into the private file before it is
                        // closed.
                        inputStream.CopyTo(inputFileStream);
                        inputStream.Close();
                    }

                    // Opens the copy read-only; the wrapper's PdfRenderer takes ownership of the
                    // descriptor.
                    var file = new File(Context, Context.GetFileStreamPath(OUTPUT_FILENAME));

                    // The new adapter is installed before the old renderer is closed, so no
                    // adapter is left pointing at a closed renderer.
                    Control?.SetAdapter(new Adapter(file));
                    _pdfFile?.Close();
                    _pdfFile = file;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        // Delete the file created to show the PDF
        private void DeleteOutputFile()
        {
            try
            {
                var outputFile = Context.GetFileStreamPath(OUTPUT_FILENAME);

                if (outputFile != null && outputFile.Exists())
                {
                    outputFile.Delete();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);
                // The copied file is deleted after base disposal, once the PdfRenderer that reads
                // it is closed.
                _pdfFile?.Close();
                // Cleared so a second Dispose call does not close the same renderer again.
                _pdfFile = null;
                DeleteOutputFile();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        // Adaptor that binds CustomPdfViewHolders to the PDF document being viewed
        private class Adapter : RecyclerView.Adapter
        {
            /// <summary>
            /// Renderer wrapper whose pages this adapter shows; it is shared by every row.
            /// </summary>
            private readonly File _file;

            public Adapter(File file)
            {
                _file = file;
            }

            /// <summary>
            /// One row for each PDF page.
            /// </summary>
            public override int ItemCount => _file.PageCount;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.CustomPdfViewCell, parent, false);
                return new ViewHolder(itemView);
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var viewHolder = holder as ViewHolder;
                // Each bind renders a new full-size bitmap for that page.
                viewHolder?.Image.SetImageBitmap(_file[position]);
            }

            public override void OnViewAttachedToWindow(Java.Lang.Object holder)
            {
                base.OnViewAttachedToWindow(holder);

                var viewHolder = holder as ViewHolder;

                // Set the image back to the PDF view bitmap if it has been cleared
                if (viewHolder?.Image?.Drawable is BitmapDrawable d)
                {
                    // A drawable whose bitmap has been cleared gets its page rendered again from
                    // the current layout position.
                    var bitmap = d.Bitmap;
                    if (bitmap == null)
                    {
                        viewHolder.Image.SetImageBitmap(_file[viewHolder.LayoutPosition]);
                    }
                }
            }

            public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
            {
                base.OnViewDetachedFromWindow(holder);

                var viewHolder = holder as ViewHolder;

                // Clear the image when no longer visible to conserve memory
                if (viewHolder?.Image?.Drawable is BitmapDrawable d)
                {
                    var bitmap = d.Bitmap;
                    viewHolder.Image.SetImageBitmap(null);

                    // Recycle frees the native pixel memory; the bitmap is removed from the
                    // ImageView first because a recycled bitmap cannot be drawn.
                    bitmap?.Recycle();
                }
            }
        }

        // Decorator that applies padding to the CustomPdfViewHolders within the recycler view
        public class ItemDecoration : RecyclerView.ItemDecoration
        {
            /// <summary>
            /// Raw pixel offsets of 10 on the left, right and bottom of every page, with top
            /// padding only on the first page, so each gap between pages is 10 rather than 20.
            /// </summary>
            public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
            {
                base.GetItemOffsets(outRect, view, parent, state);

                if (parent.GetChildAdapterPosition(view) == 0)
                {
                    outRect.Top = 10;
                }

                outRect.Left = 10;
                outRect.Right = 10;
                outRect.Bottom = 10;
            }
        }

        // Hold a reference to the images for the PDF view
        private class ViewHolder : RecyclerView.ViewHolder
        {
            public ImageView Image { get; private set; }

            public ViewHolder(View itemView) : base(itemView)
            {
                // The image view comes from the CustomPdfViewCell layout inflated in
                // OnCreateViewHolder.
                Image = itemView.FindViewById<ImageView>(Resource.Id.pdfImageView);
            }
        }

        // Utility wrapper control working with the Android PdfRenderer
        private class File
        {
            private readonly Context _context;
            private readonly PdfRenderer _renderer;

            public File(Context context, Java.IO.File file)
            {
                _context = context;
                // The renderer keeps the read-only descriptor open until Close is called.
                _renderer = new PdfRenderer(ParcelFileDescriptor.Open(file, ParcelFileMode.ReadOnly));
            }

            public int PageCount => _renderer.PageCount;

            // Closing the renderer also closes the file descriptor it owns
            public void Close()
            {
                _renderer.Close();
            }

            /// <summary>
            /// Renders page i into a new bitmap. The page is closed before returning because
            /// PdfRenderer allows only one open page at a time.
            /// </summary>
            public Bitmap this[int i]
            {
                get
                {
                    var page = _renderer.OpenPage(i);

                    // The page's shorter side is scaled to the larger screen dimension. Example:
                    // on a 1080x2340 screen max is 2340, so a 612x792 portrait page gives ratio
                    // 1.294, width 2340 and height 3028.
                    var max = Java.Lang.Math.Max(_context.Resources.DisplayMetrics.WidthPixels, _context.Resources.DisplayMetrics.HeightPixels);
                    int height, width;

                    if (page.Height > page.Width)
                    {
                        var ratio = (float)page.Height / page.Width;
                        width = max;
                        height = (int)(max * ratio);
                    }
                    else
                    {
                        var ratio = (float)page.Width / page.Height;
                        width = (int)(max * ratio);
                        height = max;
                    }

                    // ARGB_8888 uses 4 bytes per pixel, so the 2340x3028 example takes about 28
                    // MB.
                    var bitmap = Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);
                    // With no clip or transform, the whole page is scaled to fill the bitmap.
                    page.Render(bitmap, null, null, PdfRenderMode.ForDisplay);
                    page.Close();
                    page.Dispose();

                    return bitmap;
                }
            }
        }
    }
}

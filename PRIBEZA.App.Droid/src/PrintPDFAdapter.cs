/*
 * Feeds an existing PDF file to the Android print framework. The framework calls OnLayout to learn
 * about the document, then OnWrite to receive its bytes. The path given to the constructor is
 * opened anew on each OnWrite, so the file must still exist when printing starts, not only when
 * the adapter is created.
 */
using Android.OS;
using Android.Print;
using PRIBEZA.App.Utilities;
using Java.IO;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Droid
{
    public class PrintPDFAdapter : PrintDocumentAdapter
    {
        private readonly string _path;
        public PrintPDFAdapter(string path)
        {
            _path = path;
        }

        public override void OnLayout(global::Android.Print.PrintAttributes oldAttributes, global::Android.Print.PrintAttributes newAttributes, CancellationSignal cancellationSignal, PrintDocumentAdapter.LayoutResultCallback callback, global::Android.OS.Bundle extras)
        {
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            PrintDocumentInfo.Builder builder = new PrintDocumentInfo.Builder("documentToPrint.pdf");
            // A page count of -1 is PrintDocumentInfo's unknown-page-count value, so no page total
            // is declared here.
            builder.SetContentType(PrintContentType.Document).SetPageCount(-1).Build();
            callback.OnLayoutFinished(builder.Build(), newAttributes != oldAttributes);
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, PrintDocumentAdapter.WriteResultCallback callback)
        {
            InputStream input = null;
            OutputStream output = null;

            try
            {
                // using path and not a temp file because we need to allow the PDF rendering to have enough time to finish fetching data for the WebViews prior to printing.
                // otherwise if we use the temp file it gets deleted before the WebView onPageFinished is called
                File file = new File(_path);

                input = new FileInputStream(file);
                output = new FileOutputStream(destination.FileDescriptor);

                byte[] buf = new byte[1024];
                int bytesRead;

                // Read returns -1 at end of stream. For example, a 2500-byte file is copied as
                // 1024, 1024 and 452 bytes before the loop ends. Cancellation is checked before
                // each read and after each write, so a cancelled job stops within one chunk.
                while ((bytesRead = input.Read(buf)) >= 0 && !cancellationSignal.IsCanceled)
                {
                    output.Write(buf, 0, bytesRead);
                    if (cancellationSignal.IsCanceled)
                        break;
                }

                // A finished write always reports AllPages, whatever ranges were requested in
                // pages.
                if (cancellationSignal.IsCanceled)
                    callback.OnWriteCancelled();
                else
                    callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });
            }
            catch (System.Exception ex)
            {
                callback.OnWriteFailed(ex.Message);
                Logging.LogError(ex);
            }
            finally
            {
                // Closing errors are only logged, because the callback has already been told the
                // outcome of the write.
                try
                {
                    input?.Close();
                    output?.Close();
                }
                catch (IOException ex)
                {
                    Logging.LogError(ex);
                }
            }
        }
    }
}

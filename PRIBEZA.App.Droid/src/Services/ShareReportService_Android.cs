/*
 * Turns report HTML into a PDF on the device and opens it in a PDF viewer. ShareReportAsPDF wraps
 * the HTML in a page that loads jsPDF scripts from the app assets and calls shareReportAsPDF on
 * load. The page runs in a WebView that exposes a PDFGeneration object to JavaScript as
 * WebViewToNativeBridge. Its savePDF writes the received data to a temporary report.pdf, and
 * openPDF launches a viewer only for a path that exists, so it needs a prior save.
 */
using PRIBEZA.App.Services.Interfaces;
using System;
using System.IO;
using System.Linq;
using Android.Content;
using AndroidX.Core.Content;
using Java.IO;
using Xamarin.Forms;
using PRIBEZA.App.Utilities;
using Android.Webkit;

[assembly: Dependency(typeof(PRIBEZA.App.Droid.Services.ShareReportService_Android))]
namespace PRIBEZA.App.Droid.Services
{
    public class ShareReportService_Android : IShareReportService
    {
        public ShareReportService_Android()
        {
        }
        private Context CurrentContext => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        // Holds the page so it stays alive while it loads and its script runs.
        private Android.Webkit.WebView _webView;

        public void ShareReportAsPDF(string reportHTML)
        {
            try
            {
                Android.Webkit.WebView webView = new Android.Webkit.WebView(CurrentContext);
                _webView = webView;
                var client = new WebViewClient();
                var chromeClient = new WebChromeClient();

                // JavaScript must be enabled for the onload call and the bridge to run. File and
                // content access let the page load scripts from the asset path.
                webView.Settings.JavaScriptEnabled = true;
                webView.Settings.AllowFileAccess = true;
                webView.Settings.AllowContentAccess = true;
                webView.SetWebViewClient(client);
                webView.SetWebChromeClient(chromeClient);

                var pdfGeneration = new PDFGeneration();
                // The page reaches savePDF and openPDF through this name, using the method names
                // given in the Export attributes.
                webView.AddJavascriptInterface(pdfGeneration, "WebViewToNativeBridge");

                string head = "<html>" +
                              "<head>";
                // Script URLs are built from the asset path plus this folder, and the file names
                // are appended below.
                string script = Path.Combine(ServiceUtilities.FileSystem.AssetPath, "www/js/jspdf/v2.5.1/");

                head += @$" <script src='{script}jspdf.umd.min.js'></script>
                            <script src='{script}pribeza.jspdf.extension.js'></script>
                            <script src='{script}sharereport_android.js'></script>
                            <body onload='shareReportAsPDF();'>
                            <div id='outputReport'> ";

                string end = " </div>" +
                             " </body>" +
                             "</html>";

                // The report markup goes inside the outputReport div, between the head that loads
                // the scripts and the closing tags.
                var htmlData = head + reportHTML + end;
                // The asset path is the base URL, so resources referenced by the page resolve
                // against the app assets. The empty string is the history URL.
                webView.LoadDataWithBaseURL(ServiceUtilities.FileSystem.AssetPath, htmlData, "text/html", "UTF-8", "");
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }

    public class PDFGeneration : Java.Lang.Object
    {
        /// <summary>
        /// Set by savePDF and read by openPDF, and it stays null until savePDF runs.
        /// </summary>
        private string _pdfFilePath;
        private Context CurrentContext => Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export("savePDF")]
        public void savePDF(string pdfData)
        {
            try
            {
                ///Create temporary file path and to store the PDF
                string tempFileName = "report.pdf";
                var tempPath = ServiceUtilities.FileSystem.TempPath;
                ServiceUtilities.FileSystem.DirectoryCreate(tempPath);
                _pdfFilePath = System.IO.Path.Combine(tempPath, tempFileName);
                // The data is written as text, and every call overwrites the same report.pdf in
                // the temp folder.
                ServiceUtilities.FileSystem.WriteAllText(_pdfFilePath, pdfData);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export("openPDF")]
        public void openPDF()
        {
            try
            {
                if (ServiceUtilities.FileSystem.FileExists(_pdfFilePath))
                {
                    using var intent = new Intent(Intent.ActionView);
                    //Need context for "GrantUriPermission"
                    var context = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                    // FileProvider turns the temporary file into a content URI under the app's
                    // fileprovider authority, so other apps can open it.
                    Android.Net.Uri PDFfilePath = AndroidX.Core.Content.FileProvider.GetUriForFile(
                        CurrentContext,
                        $"{Android.App.Application.Context.PackageName}.fileprovider",
                        new Java.IO.File(_pdfFilePath));

                    //Permission is needed for android N and above
                    var resInfoList = context.PackageManager.QueryIntentActivities(intent, Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
                    // Every app that can handle the view intent is granted read access to the URI,
                    // in addition to the grant flag set on the intent itself.
                    foreach (var resolveInfo in resInfoList)
                    {
                        context.GrantUriPermission(resolveInfo.ActivityInfo.PackageName, PDFfilePath, ActivityFlags.GrantReadUriPermission);
                    }

                    // SetFlags replaces any earlier flags with NewTask, so the read-grant flag has
                    // to be added after it.
                    intent.SetFlags(ActivityFlags.NewTask);
                    intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                    intent.SetDataAndType(PDFfilePath, "application/pdf");

                    try
                    {
                        CurrentContext.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException)
                    {
                        // When no installed app can view a PDF, the user sees a toast and no
                        // exception is raised.
                        ServiceUtilities.Dialog.ShowToastMessage("No apps are available on your device that can open PDF files. You can download a PDF reader from the Google Play Store.");
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A progress report of a long task, such as a download or an import, shown in the loading overlay.
    /// </summary>
    public class DownloadProgress
    {
        #region Constants
        private const int SimulatedStepDelayMilliseconds = 100;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a report of the text and the fraction done (0 to 1).
        /// </summary>
        public DownloadProgress(string text, float progress)
        {
            Text = text;
            Progress = progress;
        }

        /// <summary>
        /// Creates a report of the text and the count done out of the total.
        /// </summary>
        public DownloadProgress(string text, long current, long total)
            : this(text, total > 0 ? (float)current / total : 0f)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// The fraction done, from 0 to 1.
        /// </summary>
        public float Progress { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns a progress reporter that shows each report in the loading overlay, with the
        /// percentage done after the text when the format is Percentage.
        /// </summary>
        public static IProgress<DownloadProgress> SetupDownloadProgress(ProgressReportFormatType formatType)
        {
            return new Progress<DownloadProgress>(progress =>
            {
                var text = formatType == ProgressReportFormatType.Percentage
                    ? $"{progress.Text} {Math.Round(progress.Progress * 100)}%"
                    : progress.Text;
                ServiceUtilities.Dialog.UpdateLoadingOverlay(text, progress.Progress);
            });
        }

        /// <summary>
        /// Shows the loading overlay, with its progress bar, until the task ends.
        /// </summary>
        public static Task HandleOverlayLoading(Task task, string loadingText)
        {
            return ServiceUtilities.Dialog.ShowLoadingOverlay(task, loadingText, 0, true);
        }

        /// <summary>
        /// Reports progress in steps up to done, for work that gives no progress of its own.
        /// </summary>
        public static async Task SimulateProgress(IProgress<DownloadProgress> progressReport, string text)
        {
            if (progressReport == null)
            {
                return;
            }

            for (var step = 1; step <= 4; step++)
            {
                progressReport.Report(new DownloadProgress(text, step / 4f));
                await Task.Delay(SimulatedStepDelayMilliseconds);
            }
        }
        #endregion
    }
}

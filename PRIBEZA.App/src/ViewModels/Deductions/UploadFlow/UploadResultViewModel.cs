/*
 * Shows the outcome of the upload stored on the shared model. The result page's buttons lead to
 * myDeductions, the uploaded summaries or the backup page. The constructor decides success once,
 * from ModelData.UploadResultDetails, and a missing result is shown as unable to connect.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.UploadedSummaryReports;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// The result of the upload: its success, or why it did not go through.
    /// </summary>
    public class UploadResultViewModel : ResultViewModel<UploadResultViewModel>
    {
        public UploadResultViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
            UploadWasSuccessful = IsUploadResultSuccessOrWarning(ModelData.UploadResultDetails);
            if (!UploadWasSuccessful)
            {
                // When no result was stored, a new result of type UnableToConnect is passed
                // instead, which gives the "Unable to connect" title.
                SetAlertFromResults(ModelData.UploadResultDetails ?? new UploadResultDetails { ResultType = MDUploadResultDisplayType.UnableToConnect });
            }
        }

        /// <summary>
        /// Back to myDeductions, or to the uploaded summaries or the backup from their cards.
        /// </summary>
        protected override async Task Navigate(object navigationParameter)
        {
            try
            {
                // The parameter is either NavigationActions.Cancel or the Type of the page to
                // open; any other value does nothing.
                if (NavigationActions.Cancel.Equals(navigationParameter))
                {
                    // Cancel goes back to the myDeductions page already on the stack instead of
                    // pushing a new one.
                    AppNavigation.NavigateBackToPage(typeof(MyDeductionsView));
                }
                else if (typeof(UploadedSummaryReportsView).Equals(navigationParameter))
                {
                    await AppNavigation.PushPage(new UploadedSummaryReportsView());
                }
                else if (typeof(BackupView).Equals(navigationParameter))
                {
                    await AppNavigation.PushPage(new BackupView());
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }
    }
}

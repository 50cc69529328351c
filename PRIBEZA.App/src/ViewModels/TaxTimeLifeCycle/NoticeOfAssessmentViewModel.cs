using System;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;
using Xamarin.Forms;
using static PRIBEZA.App.Common.StoragePaths;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// Notice of assessment ViewModel to display PDF 
    /// file and run business logic.
    /// </summary>
    public class NoticeOfAssessmentViewModel : BaseTaxTimeLifeCycleViewModel<NoticeOfAssessmentViewModel>
    {
        private readonly string _transactionId;
        private string _filePath;

        /// <summary>
        /// The command to print a service report pdf
        /// </summary>
        public ICommand PrintCommand { get; private set; }

        /// <summary>
        /// The command to share a the service report pdf to any application.
        /// </summary>
        public IAsyncCommand ShareCommand { get; private set; }

        /// <summary>
        /// The file path used to save and load the pdf
        /// </summary>
        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                TriggerPropertyChanged(nameof(FilePath));
            }
        }

        public NoticeOfAssessmentViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, string transactionId) : base(analyticsContext, financialYear)
        {
            _transactionId = transactionId;
            ShareCommand = new AsyncCommand(async () => await HandleShareCommand());
            PrintCommand = new Command(HandlePrintCommand);
        }

        /// <inheritdoc />
        public override async Task<bool> InitialiseDataAsync(
            ICommand retryCommand = null,
            DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // Check if the view model is already busy
            if (IsBusy)
                return false;

            // Initialise the data for this view model
            try
            {
                // Set as busy
                IsBusy = true;

                // If the view model does not need any new data, return success
                if (!DataStale)
                    return false;

                // Check if there is an internet connection
                if (!options.SkipNetworkChecks())
                {
                    if (!HttpUtilities.IsConnected())
                    {
                        DataStale = retryCommand != null;
                        IsBusy = false;

                        // Hide the loading indicator
                        await ServiceUtilities.Dialog.HideProgressOverlay();

                        // Alert the user to an offline status
                        await ErrorMessageManager.DisplayOfflineMessage(retryCommand ?? RefreshCommand, options);

                        // Return that data initialisation failed
                        return false;
                    }
                }

                // Data is no longer stale
                DataStale = false;

                // Call the Notice of Assessment service
                var noaResponse = await ServiceUtilities.TaxTimeLifecycleServiceClient
                    .GetNoticeOfAssessment(_transactionId);

                // Read the HTTP response and map to any error
                noaResponse.Validate();

                // The temp folder is created on demand before the PDF is written into it.
                if (!ServiceUtilities.FileSystem.DirectoryExists(NoticeOfAssessmentTempPath))
                {
                    ServiceUtilities.FileSystem.DirectoryCreate(NoticeOfAssessmentTempPath);
                }

                // The file is named after the transaction, so the same notice always overwrites
                // its earlier download.
                var filePath = System.IO.Path.Combine(NoticeOfAssessmentTempPath, $"{_transactionId}.pdf");

                // Read the pdf output stream from the HTTP conte
                using (var stream = await noaResponse.Content.ReadAsStreamAsync())
                {
                    // Copy the pdf content to a temp file
                    ServiceUtilities.FileSystem.FileCopy(stream, filePath, true);
                }

                // FilePath is set only after the copy finishes, so print and share never see a
                // partially written file.
                FilePath = filePath;

                // Hide the loading circle
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Return that data initialisation was a success
                return true;
            }
            catch (Exception exception)
            {
                // Hide the loading circle
                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Handle the exception
                await ErrorMessageManager.DisplayErrorMessage(exception, options);

                // Return that data initialisation failed
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Handles the <see cref="PrintCommand"/>. This method is executed when the command has been received.
        /// </summary>
        private void HandlePrintCommand()
        {
            try
            {
                AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.Print, new System.Collections.Generic.Dictionary<ParameterName, object>(){ { ParameterName.Type, "Notice Of Assessment" }});
                // FilePath stays null until InitialiseDataAsync succeeds; any exception from
                // printing is only logged.
                ServiceUtilities.Export.Print(FilePath);
            }
            catch (Exception exception)
            {
                ServiceUtilities.Logging.LogError(exception);
            }
        }

        /// <summary>
        /// Handles the command to share the current notice of assessment file
        /// </summary>
        private async Task HandleShareCommand()
        {
            try
            {
                // Show a warning message before proceeding with share functionality
                await AppNavigation.PushPopup(new NoticeOfAssessmentWarningView(AnalyticsContext, FinancialYear, FilePath), true);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }
    }
}

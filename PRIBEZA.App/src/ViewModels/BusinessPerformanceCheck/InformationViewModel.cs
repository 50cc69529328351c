/*
 * Prepares the business performance check landing page. It fetches remote configuration, stops if
 * an app update is required, selects the latest supported financial year, and then chooses between
 * starting fresh and resuming saved input. InitialiseDataAsync turns away a call made while IsBusy
 * is set, and it clears the busy and stale flags on the main thread whatever the outcome.
 * Initialise offers a retry when no years are available and the fetch was offline.
 * CheckForSavedResumptionData swaps both the button text and the command, so the view binds to a
 * single command.
 */
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static PRIBEZA.App.Extensions.MessageExtensions;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    public class InformationViewModel : BaseViewModel<InformationViewModel>
    {
        #region Properties

        /// <summary>
        /// The command is replaced rather than changed in place, and the setter's notification
        /// makes the view pick up the new one.
        /// </summary>
        private IAsyncCommand _startOrResumeCommand;
        public IAsyncCommand StartOrResumeCommand
        {
            get => _startOrResumeCommand;
            set
            {
                if (_startOrResumeCommand != value)
                {
                    _startOrResumeCommand = value;
                    TriggerPropertyChanged(nameof(StartOrResumeCommand));
                }
            }
        }

        string _startOrResumeText;
        public string StartOrResumeText
        {
            get => _startOrResumeText;
            set
            {
                if (_startOrResumeText != value)
                {
                    _startOrResumeText = value;
                    TriggerPropertyChanged(nameof(StartOrResumeText));
                }
            }
        }

        #endregion

        #region Contructor

        public InformationViewModel(Func<AnalyticsContext> analyticsContext)
            : base(analyticsContext)
        {
        }

        #endregion

        #region Methods

        public override async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                // A call made while another is running returns false at once.
                if (IsBusy)
                {
                    return false;
                }

                IsBusy = true;

                var success = await Initialise();

                // Every path where Initialise returns false has already hidden the overlay, so it
                // only needs hiding here on success.
                if (success)
                {
                    await Dialog.HideProgressOverlay();
                }

                return success;
            }
            catch (Exception ex)
            {
                // For an exception thrown by Initialise, the overlay is hidden and the error is
                // shown using the caller's options.
                await Dialog.HideProgressOverlay();
                await ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                // Both flags are posted to the main thread because the view binds to them.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = false;
                    DataStale = false;
                });
            }
        }

        public async Task<bool> Initialise()
        {
            // The fetch status is kept so that an empty year list can be told apart as an offline
            // case.
            var fetchStatus = await RemoteConfigurationManager.Fetch(RemoteConfigurationFetchType.Default);

            if (RemoteConfigurationManager.AppUpdateRequired)
            {
                await Dialog.HideProgressOverlay();

                await SystemMessageManager.DisplayUpdateRequired();

                return false;
            }

            var years = BusinessPerformanceCheckManager.Instance.GetSupportedYears();

            // No supported years means the check cannot run, and the reason shown depends on
            // whether the fetch was offline.
            if (!years.Any())
            {
                if (fetchStatus == FetchStatus.Offline)
                {
                    var confirmation = await Dialog.ShowMessageDialog(MessageResources.MSG0172.GetMessage(), true);

                    if (confirmation)
                    {
                        // Each confirmed retry fetches again through recursion, with no retry
                        // limit in this method.
                        return await Initialise();
                    }
                    else
                    {
                        await Dialog.HideProgressOverlay();
                        return false;
                    }
                }

                // When years are empty and the fetch was not offline, a different message is shown
                // and the method returns false.
                await Dialog.HideProgressOverlay();

                await Dialog.ShowMessageDialog(MessageResources.MSG0184.GetMessage(), true);

                return false;
            }

            // The latest year is used; for example, supported years 2020 and 2021 select 2021.
            BusinessPerformanceCheckManager.Instance.FinancialYear = years.Max();

            CheckForSavedResumptionData();

            return true;
        }

        /// <summary>
        /// A static check that does no fetch. It reads whatever years the manager already holds and
        /// returns false on any exception.
        /// </summary>
        public static bool IsEnabled()
        {
            try
            {
                var years = BusinessPerformanceCheckManager.Instance.GetSupportedYears();

                return years.Any();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return false;
            }
        }

        async Task HandleStartCommand()
        {
            try
            {
                await AppNavigation.PushPage(new IndustryView());
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        async Task HandleResumeCommand(FinancialModel financialModel)
        {
            try
            {
                await AppNavigation.PushPage(new FinancialInputView(financialModel));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Call this after FinancialYear is set, as Initialise does, so any saved input is looked
        /// up for the selected year.
        /// </summary>
        public void CheckForSavedResumptionData()
        {
            var financialModel = BusinessPerformanceCheckManager.Instance.GetIncompleteInput();

            if (financialModel == null)
            {
                StartOrResumeText = "Start";
                StartOrResumeCommand = new AsyncCommand(async () =>
                {
                    await HandleStartCommand();
                });
            }
            else
            {
                StartOrResumeText = "Resume";
                // The saved model is captured in the closure, so Resume opens the input found at
                // this check even if it is replaced later.
                StartOrResumeCommand = new AsyncCommand(async () =>
                {
                    await HandleResumeCommand(financialModel);
                });
            }
        }

        #endregion

    }
}

/*
 * Shows the state of one lodged return for a financial year, built from a lodgement record passed
 * in. The status code is parsed once in the constructor, and every text and visibility flag comes
 * from that status and the lodgement's amounts and dates. Pull to refresh asks
 * TaxTimeLifecycleManager for the year's current lifecycle stage. It initialises the page that
 * stage yields and pushes it, so the user can move on from this screen to a later one.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// The progress of a lodged tax return: its processing stage while it is processed, and the
    /// outcome with the notice of assessment once it is finalised.
    /// </summary>
    public class ProgressOfReturnViewModel : BaseTaxTimeLifeCycleViewModel<ProgressOfReturnViewModel>
    {
        /// <summary>
        /// Used here only to pass back to the lifecycle lookup on refresh.
        /// </summary>
        private readonly bool _hasSeenNonLodgmentAdvice;
        private readonly ProgressOfReturn2ResponseModel.LodgementsReceivedViewModel _lodgement;
        private readonly ProcessingStatus _status;

        public ProgressOfReturnViewModel(Func<AnalyticsContext> analyticsContext, int financialYear, bool hasSeenNonLodgmentAdvice,
            ProgressOfReturn2ResponseModel.LodgementsReceivedViewModel lodgement, DateTime serverTime) : base(analyticsContext, financialYear)
        {
            _hasSeenNonLodgmentAdvice = hasSeenNonLodgmentAdvice;
            _lodgement = lodgement;
            // The progress status code is the stage's number in ProcessingStatus; an unknown code
            // reads as processing.
            _status = int.TryParse(lodgement.ReturnProgressStatusCode, out var code) && Enum.IsDefined(typeof(ProcessingStatus), code)
                ? (ProcessingStatus)code
                : ProcessingStatus.Processing;
            ServerTime = serverTime;
        }

        /// <summary>
        /// The server's time when the lodgement was read.
        /// </summary>
        public DateTime ServerTime { get; }

        public bool IsFinalised => _status == ProcessingStatus.Finalised;

        /// <summary>
        /// A positive outcome amount is owed, a negative one is refunded.
        /// </summary>
        public string Outcome => _lodgement.NoticeOutcomeAmount > 0 ? "Amount payable" : _lodgement.NoticeOutcomeAmount < 0 ? "Refund" : "Nil";

        public string HeadingText => IsFinalised
            ? $"Your {FinancialYearText} tax return has been assessed"
            : $"Your {FinancialYearText} tax return is being processed";

        public string Message => $"We received your tax return on {_lodgement.FormReceivedDate.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay)}.";

        public string TaxReturnInformation => $"{FinancialYearText} tax return";

        public string ProcessingStatusText => _status.GetDescription();

        public string StatusMessage => _status == ProcessingStatus.Processing
            ? "Your return is progressing as expected."
            : "Your return is taking longer to process than usual.";

        /// <summary>
        /// The sign is carried by the words, not the number. An amount of -412.5 shows 412.5
        /// formatted as currency followed by "refund". A null amount counts as zero and reads
        /// "nil".
        /// </summary>
        public string NoticeOutcomeAmount => $"{Math.Abs(_lodgement.NoticeOutcomeAmount ?? 0).FormatCurrency()} {Outcome.ToLower()}";

        public string EstimatedCompletionDate => _lodgement.FormEstimatedCompletionDate.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay);

        public string IssueDateText => _lodgement.CoreProcessingTransactionEffectiveDate.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay);

        /// <summary>
        /// An amount owed on a finalised return can be paid.
        /// </summary>
        public bool PaymentOptionsVisible => IsFinalised && _lodgement.NoticeOutcomeAmount > 0;

        /// <summary>
        /// Positive and negative amounts are exclusive, so at most one of payment options and
        /// refund text is shown, and neither before finalisation.
        /// </summary>
        public bool RefundTextVisible => IsFinalised && _lodgement.NoticeOutcomeAmount < 0;

        /// <summary>
        /// Payment options and the return open in the in-app browser. The notice of assessment
        /// pushes a page keyed by the financial year and the lodgement's transaction ID.
        /// </summary>
        public IAsyncCommand ViewPaymentOptionsCommand => new AsyncCommand(async () => await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.OnlineServices.TaxAccounts));

        public IAsyncCommand ViewNoticeOfAssessmentCommand => new AsyncCommand(async () => await AppNavigation.PushPage(new NoticeOfAssessmentView(FinancialYear, _lodgement.FormTransactionID.ToString())));

        public IAsyncCommand ViewTaxReturnCommand => new AsyncCommand(async () => await AppNavigation.OpenInAppBrowser(Links.PRIBEZA.OnlineServices.CreateMyTaxLink(FinancialYear)));

        /// <summary>
        /// Reads the lifecycle status again and shows its screen in place of this one.
        /// </summary>
        protected override async Task HandlePullToRefresh()
        {
            try
            {
                // When offline, the spinner stops before the message is shown. RefreshCommand is
                // the message's retry, so retrying runs this method again.
                if (!HttpUtilities.IsConnected())
                {
                    IsRefreshing = false;
                    await ErrorMessageManager.DisplayOfflineMessage(RefreshCommand, true);
                    return;
                }

                var result = await TaxTimeLifecycleManager.GetLodgementStatus(FinancialYear, _hasSeenNonLodgmentAdvice);
                // The result holds a page factory, which may be missing; without a page there is
                // nothing to push and the screen stays.
                var page = result.Page?.Invoke();
                var success = true;
                // A page that loads its own data is initialised before it is shown. It skips
                // network checks, since connectivity was checked above. A failed load keeps this
                // screen in place.
                if (page is IDataInitialisation dataInitialisation)
                {
                    success = await dataInitialisation.InitialiseDataAsync(options: DataInitialisationOptions.SkipNetworkChecks);
                }
                // The spinner stops on every path before any navigation or message, so it is never
                // left spinning behind a pushed page.
                IsRefreshing = false;
                if (page != null && success)
                {
                    await AppNavigation.PushPage(page, false, false, true);
                }
            }
            catch (Exception ex)
            {
                // A failure in the lookup, the initialisation or the push stops the spinner and
                // shows the error instead of ending the gesture silently.
                IsRefreshing = false;
                await ErrorMessageManager.DisplayErrorMessage(ex, true);
            }
        }
    }
}

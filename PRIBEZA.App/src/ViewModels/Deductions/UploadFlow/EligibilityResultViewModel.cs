/*
 * Builds the eligibility result screen of the deductions upload flow. The constructor makes sure
 * the upload model has a result, records whether that result counts as a success or a warning, and
 * then fills in the alert text and buttons. Navigate turns the parameter raised by the screen into
 * an action: Cancel goes back to MyDeductionsView, Next pushes the privacy step with the same
 * model, a string opens in the in-app browser, and a page type pushes that page. An already-lodged
 * result gets its own text and an online services button, and every other result uses the base
 * class handling.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.UploadFlow;
using PRIBEZA.App.Views.Deductions.UploadedSummaryReports;
using Xamarin.Forms;
using Environment = System.Environment;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class EligibilityResultViewModel : ResultViewModel<EligibilityResultViewModel>
    {
        public EligibilityResultViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData)
            : base(analyticsContext, modelData)
        {
            GenerateReportCommand = new Command(() => { });

            // If the user had no internet connection while going through the upload flow - we need to make sure we are showing some result
            if (ModelData.EligibilityResultDetails == null)
            {
                // Gives the result an UnableToConnect type, so the code that follows never reads a
                // null result.
                ModelData.EligibilityResultDetails = new UploadResultDetails
                {
                    ResultType = MDUploadResultDisplayType.UnableToConnect
                };
            }
            // This must run after the null substitution, because it reads the same details object.
            UploadWasSuccessful = IsUploadResultSuccessOrWarning(ModelData.EligibilityResultDetails);

            // Because this call is virtual, it runs the override below even though it is made from
            // the constructor.
            SetAlertFromResults(ModelData.EligibilityResultDetails);
        }

        protected override async Task Navigate(object navigationParameter)
        {
            try
            {
                // Cancel returns straight away, so none of the later checks run for it.
                if (NavigationActions.Cancel.Equals(navigationParameter))
                {
                    AppNavigation.NavigateBackToPage(typeof(MyDeductionsView));
                    return;
                }

                if (NavigationActions.Next.Equals(navigationParameter))
                {
                    await AppNavigation.PushPage(new UploadPrivacyView(ModelData));
                }

                // A link, such as the lodgment history of an already lodged return, opens in the
                // browser.
                if (navigationParameter is string url)
                {
                    await AppNavigation.OpenInAppBrowser(url);
                }

                // Only the two page types below are handled, and any other Type does nothing.
                if (navigationParameter is Type pageType)
                {
                    if (pageType == typeof(UploadedSummaryReportsView))
                    {
                        await AppNavigation.PushPage(new UploadedSummaryReportsView());
                    }

                    if (pageType == typeof(BackupView))
                    {
                        await AppNavigation.PushPage(new BackupView());
                    }
                }
            }
            catch (Exception e)
            {
                // Navigation errors are logged and not rethrown, so they do not leave Navigate.
                ServiceUtilities.Logging.LogError(e);
            }
        }

        protected override void SetAlertFromResults(UploadResultDetails resultDetails)
        {
            if (resultDetails.ResultType == MDUploadResultDisplayType.AlreadyLodged)
            {
                AlreadyLodged = true;
                // The year from the upload model is formatted as financial year text and placed
                // into the MSG0204 message.
                AlertMessage = MessageResources.MSG0204.GetMessage(ModelData.FinancialYear.ToFinancialYearText());

                BodyText = new FormattedString
                {
                    Spans =
                    {
                        new Span()
                        {
                            Text = "myDeductions records can still be uploaded. However, only tax agents will be able to view this information." + Environment.NewLine + Environment.NewLine +
                                   "If you think you have made a mistake, you can amend your tax return in our online services for individuals or your tax agent can do this for you.",
                            Style = SpanStyle
                        }
                    }
                };

                // For this case the back button is hidden, and the second button leads to online
                // services instead.
                ShowBackToMyDeductions = false;
                SecondButtonText = "Go to online services";
                // The command parameter is the lodgment history link, which Navigate opens.
                SecondButtonCommandParameter = Links.PRIBEZA.OnlineServices.LodgmentsHistory;
            }
            else
            {
                // Every result type other than AlreadyLodged uses the base class alert handling.
                base.SetAlertFromResults(resultDetails);
            }
        }
    }
}

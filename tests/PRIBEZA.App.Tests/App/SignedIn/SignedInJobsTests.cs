using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Views.Accounts;
using PRIBEZA.App.Views.Details;
using PRIBEZA.App.Views.TaxTimeLifeCycle;
using Xunit;

namespace PRIBEZA.App.Tests.App.SignedIn
{
    /// <summary>
    /// The signed-in jobs in preview mode, through the text screen: tax time from its first
    /// screen to agent details, the progress of a lodged return to its notice of assessment, my
    /// details, and the accounts with their payment options.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SignedInJobsTests
    {
        private readonly AppFixture _app;

        public SignedInJobsTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void TaxTime_AdviceOnboardingPrefillCheckAndHowToLodge()
        {
            using (var preview = new PreviewSession(_app))
            {
                preview.Run(async () =>
                {
                    Configuration.Settings.OnboardingHistory = new Models.TaxTimeLifecycleHistory();
                    Configuration.Settings.DoNotShowTTLCNLAAgainHistory = new Models.TaxTimeLifecycleHistory();
                    // as the dashboard opens the current tax return
                    var status = await TaxTimeLifecycleManager.GetLodgementStatus(TaxTimeLifecycleManager.FinancialYear, false);
                    await AppNavigation.PushPage(status.Page());
                });

                Assert.Contains("Non lodgment advice received", _app.Device.WaitFor("Non lodgment advice"));
                Assert.Contains("Your tax return for 2022-23", _app.Tap("Continue"));
                _app.Tap("Get started");
                var summary = _app.Device.WaitFor("Information is ready");

                Assert.Contains("Tax ready", _app.Tap("Employment income"));
                Assert.Contains("Example Employer Pty Ltd", _app.Device.Show());
                _app.Send("back");
                Assert.Contains("Example Bank", _app.Tap("Other information"));
                _app.Send("back");

                Assert.Contains("Prepare and lodge now", _app.Tap("Prepare tax return"));
                _app.Tap("View agent details");
                var agent = _app.Device.WaitFor("Example Tax Agents");
                Assert.Contains("Notices of assessment", agent);
            }
        }

        [Fact]
        public void ProgressOfReturn_FinalisedShowsOutcomeAndNoticeOfAssessment()
        {
            using (var preview = new PreviewSession(_app))
            {
                var lodgement = new ProgressOfReturn2ResponseModel.LodgementsReceivedViewModel
                {
                    ReturnProgressStatusCode = "5",
                    NoticeOutcomeAmount = -500,
                    FormReceivedDate = new DateTime(2023, 7, 20),
                    CoreProcessingTransactionEffectiveDate = new DateTime(2023, 8, 1),
                    FormTransactionID = 123
                };
                var screen = preview.Open(() => new ProgressOfReturnView(2023, true, lodgement, new DateTime(2023, 8, 2)));

                Assert.Contains("Your 2022-23 tax return has been assessed", screen);
                Assert.Contains("$500.00 refund", screen);

                Assert.StartsWith("== Notice of assessment ==", _app.Tap("View notice of assessment"));
                Assert.True(File.Exists(Path.Combine(StoragePaths.NoticeOfAssessmentTempPath, "123.pdf")));
            }
        }

        [Fact]
        public void MyDetails_NameAddressAndBankAccount()
        {
            using (var preview = new PreviewSession(_app))
            {
                var screen = preview.Open(() => new MyDetailsView());
                Assert.StartsWith("== My details ==", screen);
                Assert.Contains("1 Example Street EXAMPLETOWN ACT 2600", screen);
                Assert.Contains("BSB 000000 Account 12345678", screen);
            }
        }

        [Fact]
        public void Accounts_BalancesAndPaymentOptions()
        {
            using (var preview = new PreviewSession(_app))
            {
                preview.Open(() => new LandingView());
                var screen = _app.Device.WaitFor("Income tax");
                Assert.Contains("$250.00 DR", screen);

                var options = _app.Tap("•••");
                Assert.Contains("Make a payment", options);
                Assert.Contains("View all transactions", options);
                Assert.DoesNotContain("Make a payment", _app.Tap("Close"));
            }
        }
    }
}

/*
 * Tests in the shared app collection drive the running app in preview mode through its text
 * screen, tapping lines by the text they show and checking the screens that come back. Each test
 * opens a PreviewSession in a using block, so it is disposed when the test ends. The tax time test
 * swaps in a test remote configuration service, initialises the remote configuration manager over
 * it and publishes the latest tax time year. In a finally block it registers the previous service
 * again, so later tests in the collection see the earlier registration. The other tests read the
 * preview's data: a lodged return's progress and its notice of assessment, my details, and the
 * payments and accounts.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Services;
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Details;
using Xunit;

namespace PRIBEZA.App.Tests.App.SignedIn
{
    /// <summary>
    /// The signed-in jobs in preview mode, through the text screen: tax time from Home to agent
    /// details, the progress of a lodged return from Home to its notice of assessment, my
    /// details, and the payments and accounts with their payment options.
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
        public void TaxTime_FromHome_OnboardingPrefillCheckAndHowToLodge()
        {
            // tax time's year published as the year just finished, whose return is not lodged yet
            var year = DateUtilities.DateTime.Now.FinancialYear() - 1;
            // The test service is registered before Initialise, so the manager reads from it, and
            // the previous one is kept to be put back.
            var remoteConfiguration = new TestRemoteConfigurationService();
            var previous = ServiceContainer.Resolve<IRemoteConfigurationService>();
            ServiceContainer.RegisterSingleton<IRemoteConfigurationService>(remoteConfiguration);
            try
            {
                RemoteConfigurationManager.Initialise().Wait();
                // The year is published in its short financial year text, the same form the test
                // later expects in the return's heading.
                remoteConfiguration.PublishedValues["feature_taxtimelifecycle_latest_year"] = year.ToFinancialYearText(FinancialYearFormat.Short);
                using (var preview = new PreviewSession(_app))
                {
                    preview.Run(() =>
                    {
                        // Empty histories mean no year's onboarding is recorded as seen, so
                        // tapping the return leads to Get started.
                        Configuration.Settings.OnboardingHistory = new Models.TaxTimeLifecycleHistory();
                        Configuration.Settings.DoNotShowTTLCNLAAgainHistory = new Models.TaxTimeLifecycleHistory();
                        return Task.CompletedTask;
                    });
                    // With a year of 2024, for example, this waits for "Jul 2023 - Jun 2024 Tax
                    // return | 31/10/2024".
                    _app.Device.WaitFor($"Jul {year - 1} - Jun {year} Tax return | 31/10/{year}");
                    _app.Tap("Tax return");

                    Assert.Contains($"Your tax return for {year.ToFinancialYearText(FinancialYearFormat.Short)}", _app.Device.WaitFor("Get started"));
                    _app.Tap("Get started");
                    var summary = _app.Device.WaitFor("Information is ready");

                    Assert.Contains("Tax ready", _app.Tap("Employment income"));
                    Assert.Contains("Example Employer Pty Ltd", _app.Device.Show());
                    // Back returns to the prefill summary, so the next line can be tapped from
                    // there.
                    _app.Send("back");
                    Assert.Contains("Example Bank", _app.Tap("Other information"));
                    _app.Send("back");

                    // the preview's agent link has no end date, so it is ongoing and its details show
                    Assert.Contains("Prepare and lodge now", _app.Tap("Prepare tax return"));
                    _app.Tap("View agent details");
                    var agent = _app.Device.WaitFor("Example Tax Agents");
                    Assert.Contains("Notices of assessment", agent);
                    // the communication segment's link shows, the other segment's does not
                    Assert.Single(agent.Split('\n'), x => x.Contains("View the full list in Online services"));
                }
            }
            finally
            {
                // This runs even when an assertion fails, so a failure here does not leave the
                // test service behind for other tests.
                ServiceContainer.RegisterSingleton(previous);
            }
        }

        [Fact]
        public void ProgressOfReturn_FromHome_ReceivedReturnAssessedWithItsNoticeOfAssessment()
        {
            using (var preview = new PreviewSession(_app))
            {
                // tax time's year is 2022-23 by default, a year whose return was received
                _app.Device.WaitFor("Jul 2022 - Jun 2023 Tax return | 31/10/2023");
                _app.Tap("Jul 2022 - Jun 2023 Tax return");
                var screen = _app.Device.WaitFor("has been assessed");

                Assert.Contains("Your 2022-23 tax return has been assessed", screen);
                Assert.Contains("29 August 2023", screen);
                Assert.Contains("$500.00 refund", screen);

                Assert.StartsWith("== Notice of assessment ==", _app.Tap("View notice of assessment"));
                // Opening the notice writes the preview's document to the temporary path as
                // 123.pdf, and the file must begin with the PDF header.
                Assert.StartsWith("%PDF-", File.ReadAllText(Path.Combine(StoragePaths.NoticeOfAssessmentTempPath, "123.pdf")));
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
        public void Accounts_PaymentsOfAccountsAndRolesAndBalancesWithTheirOptions()
        {
            using (var preview = new PreviewSession(_app))
            {
                Assert.Contains("Super guarantee charge | $1,200.00", _app.Device.WaitFor("Payments"));
                // The quoted name is part of the text the line must show for Tap to find it.
                Assert.Contains("web: https://online.pribeza.example/accounts/140/1001/payment", _app.Tap("Income tax \"Example User\" | $250.00"));
                _app.Send("back");

                _app.Tap("Accounts");
                var screen = _app.Device.WaitFor("Super guarantee charge");
                Assert.Contains("Your accounts and balances", screen);
                Assert.DoesNotContain("You have no accounts to show.", screen);
                Assert.Contains("$250.00 DR", screen);
                Assert.Contains("$1,200.00 DR", screen);

                // the role's options link by its role
                var lines = screen.Split('\n');
                // The role's own options are on the line just after its account line, so the test
                // locates the account line first.
                var role = Array.FindIndex(lines, x => x.EndsWith(". Super guarantee charge"));
                // The number before the first dot of that next line is tapped: for "8. Super
                // guarantee charge" it sends "tap 8".
                Assert.Contains("View all transactions", _app.Send("tap " + lines[role + 1].Split('.')[0]));
                Assert.Contains("web: https://online.pribeza.example/accounts/1002/roles/533/payment", _app.Tap("Make a payment"));
            }
        }
    }
}

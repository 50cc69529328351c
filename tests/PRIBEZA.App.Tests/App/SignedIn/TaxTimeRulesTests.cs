using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PRIBEZA.App.Managers.TaxTimeLifecycle;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.ServiceClient.Preview;
using PRIBEZA.App.Services;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.Views.TaxTimeLifeCycle;
using Xunit;

namespace PRIBEZA.App.Tests.App.SignedIn
{
    /// <summary>
    /// The rules tax time rests on: the return's status picks the first screen, and what a detail
    /// page fetched decides whether the prefill check loads again.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TaxTimeRulesTests
    {
        private readonly AppFixture _app;

        public TaxTimeRulesTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public async Task Status_ReceivedReturnThenAdviceThenOnboardingThenPrefillCheck()
        {
            var client = new TaxTimeClient();
            var previous = ServiceContainer.Resolve<ITaxTimeLifecycleServiceClient>();
            ServiceContainer.RegisterSingleton<ITaxTimeLifecycleServiceClient>(client);
            try
            {
                Configuration.Settings.OnboardingHistory = new TaxTimeLifecycleHistory();
                Configuration.Settings.DoNotShowTTLCNLAAgainHistory = new TaxTimeLifecycleHistory();

                client.Lodgements = "[{ \"returnProgressStatusCode\": \"0\" }]";
                Assert.Equal(Status.LodgementReceived, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);

                // no return yet: no advice listed, or one for another year, means none; the year's onboarding is next
                client.Lodgements = "[]";
                Assert.Equal(Status.OnboardingRequired, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);
                client.Advices = "[{ \"accountPeriodEndDate\": \"2022-06-30\" }]";
                Assert.Equal(Status.OnboardingRequired, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);

                // an advice for the year with no message validates, so lodging is not necessary
                client.Advices = "[{ \"accountPeriodEndDate\": \"2023-06-30\" }]";
                Assert.Equal(Status.LodgementNotNecessary, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);

                // once seen, or not to be shown again for the year, the advice is skipped unasked
                client.AdviceCalls = 0;
                Assert.Equal(Status.OnboardingRequired, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, true)).Value);
                Configuration.Settings.DoNotShowTTLCNLAAgainHistory = new TaxTimeLifecycleHistory { { "2022-23", true } };
                Assert.Equal(Status.OnboardingRequired, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);
                Assert.Equal(0, client.AdviceCalls);

                // an advice with a message does not validate; the year's onboarding seen, the prefill check is next
                Configuration.Settings.DoNotShowTTLCNLAAgainHistory = new TaxTimeLifecycleHistory();
                client.Advices = "[{ \"accountPeriodEndDate\": \"2023-06-30\", \"messageCode\": 1 }]";
                Configuration.Settings.OnboardingHistory = new TaxTimeLifecycleHistory { { "2022-23", true } };
                Assert.Equal(Status.LodgementExpected, (await TaxTimeLifecycleManager.GetLodgementStatus(2023, false)).Value);
                Assert.False(TaxTimeLifecycleManager.HasSeenOnboarding("2023-24"));
            }
            finally
            {
                ServiceContainer.RegisterSingleton(previous);
                Configuration.Settings.OnboardingHistory = new TaxTimeLifecycleHistory();
            }
        }

        [Fact]
        public void PrefillCheck_KeepsItsDataAfterADetailPageFirstLoad_LoadsAgainAfterARefresh()
        {
            using (var preview = new PreviewSession(_app))
            {
                var client = new CountingClient();
                preview.Run(() =>
                {
                    ServiceContainer.RegisterSingleton<ITaxTimeLifecycleServiceClient>(client);
                    return AppNavigation.PushPage(new PrefillDataCheckSummaryView(2023, true));
                });
                _app.Device.WaitFor("Information is ready");
                Assert.Equal(1, client.PayrollCalls);

                // employment income fetches only the prefill data it lacks
                _app.Tap("Employment income");
                _app.Send("back");
                Assert.Equal(1, client.PayrollCalls);

                // a refresh there hands its lists back, and the check shows them on return
                _app.Tap("Employment income");
                preview.Run(() => ((EmploymentIncomeView)AppNavigation.CurrentPage).ViewModel.RefreshCommand.ExecuteAsync(null));
                Assert.Equal(2, client.PayrollCalls);
                _app.Send("back");
                _app.Device.WaitFor("Your payer has not finalised your information");
                Assert.Equal(2, client.PayrollCalls);
            }
        }

        /// <summary>
        /// The preview client, counting the payroll summaries asked for.
        /// </summary>
        private class CountingClient : ITaxTimeLifecycleServiceClient
        {
            private readonly TaxTimeLifecycleServiceClient_Preview _preview = new TaxTimeLifecycleServiceClient_Preview();

            public int PayrollCalls;

            /// <summary>
            /// After the first answer, the payer's information is not finalised.
            /// </summary>
            public async Task<HttpResponseMessage> GetPayrollSummaries(int year)
            {
                var response = await _preview.GetPayrollSummaries(year);
                if (++PayrollCalls > 1)
                {
                    response.Content = new StringContent("{ \"response\": { \"payrollSummaryRecords\": [ { \"unstructuredFullName\": \"Example Employer Pty Ltd\", \"coreProcessingTransactionStatusCode\": 1 } ] } }",
                        Encoding.UTF8, "application/json");
                }
                return response;
            }

            public Task<HttpResponseMessage> GetProgressOfReturn(int year) => _preview.GetProgressOfReturn(year);

            public Task<HttpResponseMessage> GetNoticeOfAssessment(string documentId) => _preview.GetNoticeOfAssessment(documentId);

            public Task<HttpResponseMessage> GetNonLodgmentAdvice(UpdateRnnFrnnForNlaRequestModel data) => _preview.GetNonLodgmentAdvice(data);

            public Task<HttpResponseMessage> GetPrefillData(int year) => _preview.GetPrefillData(year);

            public Task<HttpResponseMessage> GetClientLinkList() => _preview.GetClientLinkList();
        }

        /// <summary>
        /// Answers the lodgements received and the advice validation with the set records.
        /// </summary>
        private class TaxTimeClient : ITaxTimeLifecycleServiceClient
        {
            public string Lodgements = "[]";
            public string Advices = "[]";
            public int AdviceCalls;

            public Task<HttpResponseMessage> GetProgressOfReturn(int year) => Answer($"{{ \"lodgementsReceived\": {Lodgements} }}");

            public Task<HttpResponseMessage> GetNonLodgmentAdvice(UpdateRnnFrnnForNlaRequestModel data)
            {
                AdviceCalls++;
                return Answer($"{{ \"nonLodgmentAdvices\": {Advices} }}");
            }

            public Task<HttpResponseMessage> GetNoticeOfAssessment(string documentId) => throw new NotSupportedException();

            public Task<HttpResponseMessage> GetPrefillData(int year) => throw new NotSupportedException();

            public Task<HttpResponseMessage> GetPayrollSummaries(int year) => throw new NotSupportedException();

            public Task<HttpResponseMessage> GetClientLinkList() => throw new NotSupportedException();

            private static Task<HttpResponseMessage> Answer(string response)
            {
                return Task.FromResult(new HttpResponseMessage(System.Net.HttpStatusCode.OK)
                {
                    Content = new StringContent($"{{ \"response\": {response} }}", Encoding.UTF8, "application/json")
                });
            }
        }
    }
}

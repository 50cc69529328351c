using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PRIBEZA.App.Common;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.TaxTimeLifeCycle;

namespace PRIBEZA.App.Managers.TaxTimeLifecycle
{
    /// <summary>
    /// Works out where the user's tax return for a financial year stands, and so which tax time
    /// screen comes first.
    /// </summary>
    public static class TaxTimeLifecycleManager
    {
        /// <summary>
        /// The financial year of the current tax time, from the remote configuration.
        /// </summary>
        public static int FinancialYear => RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.TaxTimeLifeCycleLatestYear);

        /// <summary>
        /// Whether the onboarding of the financial year (text such as "2023-24") has been shown.
        /// </summary>
        public static bool HasSeenOnboarding(string financialYearText)
        {
            return Settings.OnboardingHistory.TryGetValue(financialYearText, out var seen) && seen;
        }

        /// <summary>
        /// A received return shows its progress. Otherwise, unless the advice was seen or is not
        /// to be shown again for the year, a year whose non-lodgment advice validates shows that
        /// advice. Then the year's onboarding until it is seen, and then the prefill check.
        /// </summary>
        public static async Task<LodgementStatus> GetLodgementStatus(int financialYear, bool hasSeenNonLodgmentAdvice)
        {
            var financialYearText = financialYear.ToFinancialYearText(FinancialYearFormat.Short);

            var progressResponse = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetProgressOfReturn(financialYear);
            var progress = await progressResponse.DeserializeAndValidateResponseModel<ProgressOfReturn2ResponseModel>(ValidationMode.IgnoreProcessMessages);
            var lodgement = progress.Response.LodgementsReceived.FirstOrDefault();
            if (lodgement != null)
            {
                var serverTime = progressResponse.GetHeaderDateConvertedToCanberraTime();
                return new LodgementStatus
                {
                    Value = Status.LodgementReceived,
                    Page = () => new ProgressOfReturnView(financialYear, hasSeenNonLodgmentAdvice, lodgement, serverTime)
                };
            }

            if (!hasSeenNonLodgmentAdvice
                && !(Settings.DoNotShowTTLCNLAAgainHistory.TryGetValue(financialYearText, out var doNotShow) && doNotShow)
                && await IsLodgementNotNecessary(financialYear))
            {
                return new LodgementStatus { Value = Status.LodgementNotNecessary, Page = () => new NonLodgmentAdviceView(financialYear) };
            }

            if (!HasSeenOnboarding(financialYearText))
            {
                return new LodgementStatus { Value = Status.OnboardingRequired, Page = () => new OnboardingView(financialYear, hasSeenNonLodgmentAdvice) };
            }

            return new LodgementStatus { Value = Status.LodgementExpected, Page = () => new PrefillDataCheckSummaryView(financialYear, hasSeenNonLodgmentAdvice) };
        }

        /// <summary>
        /// Validates a non-lodgment advice for the year: it validates when the answer lists an
        /// advice for the year with no message; an empty list or none means no advice.
        /// </summary>
        private static async Task<bool> IsLodgementNotNecessary(int financialYear)
        {
            long.TryParse(ServiceUtilities.Authentication?.User?.TFN, out var tfn);
            var request = new UpdateRnnFrnnForNlaRequestModel
            {
                ClientIdentifierValueID = tfn,
                NlaRequests = new List<UpdateRnnFrnnForNlaRequestModel.NlaRequestsModel>
                {
                    new UpdateRnnFrnnForNlaRequestModel.NlaRequestsModel
                    {
                        AccountPeriodBeginDate = financialYear.GetStartOfFinancialYearDateTime(),
                        AccountPeriodEndDate = financialYear.GetEndOfFinancialYearDateTime().Date
                    }
                }
            };
            request.ControlRecordsCount = request.NlaRequests.Count;

            var response = await ServiceUtilities.TaxTimeLifecycleServiceClient.GetNonLodgmentAdvice(request);
            var model = await response.DeserializeAndValidateResponseModel<UpdateRnnFrnnForNlaResponseModel>(ValidationMode.IgnoreProcessMessages);
            var endOfYear = financialYear.GetEndOfFinancialYearDateTime().Date;
            return model.Response.NonLodgmentAdvices?.Any(x => x.MessageCode == null && x.AccountPeriodEndDate?.Date == endOfYear) ?? false;
        }
    }
}

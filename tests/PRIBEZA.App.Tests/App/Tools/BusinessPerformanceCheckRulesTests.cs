/*
 * Checks the business performance check's rules directly against the manager and the form view
 * model, without driving any screens. The Benchmark helper picks one bundled benchmark by year and
 * business code. The tests feed FinancialModel figures to CalculateResult or to the static ratio
 * methods and compare the numbers that come back. Only the last test builds a view model, to watch
 * its validation change as values are set.
 */
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Tests.App.Start;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using Xunit;

namespace PRIBEZA.App.Tests.App.Tools
{
    /// <summary>
    /// The business performance check against the bundled benchmarks: the industry of each
    /// benchmarked business, the turnover band and the ratio ranges a result is compared with; and
    /// the whole-dollar amounts its form takes.
    /// The result's texts are Forms spans, so the app runs.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class BusinessPerformanceCheckRulesTests
    {
        /// <summary>
        /// Asking for the fixture ties these tests to the collection whose shared fixture starts
        /// the app, which the result's span texts need.
        /// </summary>
        public BusinessPerformanceCheckRulesTests(AppFixture app)
        {
        }

        /// <summary>
        /// Single throws unless exactly one bundled year matches and exactly one benchmark in it
        /// has the code, so a lookup here also fails the test on a missing or duplicated entry.
        /// </summary>
        private static IndustryBenchmark Benchmark(FinancialYear year, BusinessCode code)
            => PRIBEZA.App.Data.Rates.IndustryBenchmarks.Single(x => x.Year == year).Benchmarks.Value.Single(x => x.BusinessCode == code);

        [Fact]
        public void EveryBenchmarkedBusinessHasOneIndustry()
        {
            foreach (var year in PRIBEZA.App.Data.Rates.IndustryBenchmarks)
            {
                foreach (var benchmark in year.Benchmarks.Value)
                {
                    Assert.Single(BusinessPerformanceCheckManager.BusinessTypes.Value, x => x.BusinessCode == benchmark.BusinessCode);
                }
            }
        }

        [Fact]
        public void TurnoverIsProjectedToAYear_AndPicksTheBandItFallsIn()
        {
            // FY2020 automotive electrical: B up to 250,000, C to 750,000, D above
            var benchmark = Benchmark(FinancialYear.FY2020, BusinessCode.Autom001);
            // A band edge belongs to the lower band: 250,000 is still B, one dollar more (250,001)
            // is C, and 750,001 is past C into D.
            Assert.Equal(TurnoverRange.BRange, BusinessPerformanceCheckManager.GetTurnoverRange(benchmark, 250000));
            Assert.Equal(TurnoverRange.CRange, BusinessPerformanceCheckManager.GetTurnoverRange(benchmark, 250001));
            Assert.Equal(TurnoverRange.DRange, BusinessPerformanceCheckManager.GetTurnoverRange(benchmark, 750001));

            // 250,000 in 6 months is 500,000 a year: band C, cost of sales 35-44%, expenses 73-85%
            var result = BusinessPerformanceCheckManager.Instance.CalculateResult(benchmark, new FinancialModel
            {
                BusinessType = BusinessCode.Autom001,
                NumberOfMonthsFinancialData = 6,
                Income = 250000,
                OpeningStock = 10000,
                Purchase = 100000,
                CurrentStockOnHand = 10000,
                WageAmount = 90000
            });

            Assert.Equal("$500,000", result.NumberOfMonthsFinancialData);
            Assert.Equal((35, 44, 73, 85), (result.CostOfSaleMin, result.CostOfSaleMax, result.ExpenseMin, result.ExpenseMax));
            // The figures fit this trace: opening stock 10,000 plus purchases 100,000 less stock
            // on hand 10,000 is 100,000, which is 40% of the 250,000 income; adding wages of
            // 90,000 gives 190,000, which is 76%.
            Assert.Equal(40, result.CostOfSale);
            Assert.Equal(76, result.ExpenseRatio);
            Assert.Equal(IndustryCode.Auto, result.BusinessType.IndustryCode);
        }

        [Fact]
        public void PercentagesAndRatiosRoundHalvesUp()
        {
            var result = BusinessPerformanceCheckManager.Instance.CalculateResult(Benchmark(FinancialYear.FY2020, BusinessCode.Autom001),
                new FinancialModel { BusinessType = BusinessCode.Autom001, NumberOfMonthsFinancialData = 12, Income = 200000, OtherExpense = 153000 });
            // 153,000 over 200,000 is 76.5%, shown as 77, and 2,010 over 2,000 is 1.005, shown as
            // 1.01; rounding halves to even would give 76 and 1.00 instead.
            Assert.Equal(77, result.ExpenseRatio);
            Assert.Equal(1.01m, BusinessPerformanceCheckManager.GetWorkingCapitalRatio(new FinancialModel { CashAmount = 2010, AmountOwedByYou = 2000 }));
        }

        [Fact]
        public void RatiosAreBelowWithinOrAboveTheRange_BoundsIncluded_AndNoneWithoutARange()
        {
            // The bounds are inclusive, so 35 and 44 both count as Middle; -1 for both bounds
            // gives None.
            Assert.Equal(RatioRange.Low, BusinessPerformanceCheckManager.GetRatioRange(34, 35, 44));
            Assert.Equal(RatioRange.Middle, BusinessPerformanceCheckManager.GetRatioRange(35, 35, 44));
            Assert.Equal(RatioRange.Middle, BusinessPerformanceCheckManager.GetRatioRange(44, 35, 44));
            Assert.Equal(RatioRange.High, BusinessPerformanceCheckManager.GetRatioRange(45, 35, 44));
            Assert.Equal(RatioRange.None, BusinessPerformanceCheckManager.GetRatioRange(40, -1, -1));

            // a barber has no cost of sales range, and none at all above 15,000,000
            var result = BusinessPerformanceCheckManager.Instance.CalculateResult(Benchmark(FinancialYear.FY2020, BusinessCode.Barbe001),
                new FinancialModel { BusinessType = BusinessCode.Barbe001, NumberOfMonthsFinancialData = 12, Income = 16000000, OtherExpense = 8000000 });
            // An income of 16,000,000 is above 15,000,000, so even the expense range is -1 and the
            // description says there is none.
            Assert.Equal(-1, result.CostOfSaleMin);
            Assert.Equal(-1, result.ExpenseMin);
            Assert.Contains("no industry range", result.ExpenseRatioDescription.ToString());
        }

        [Fact]
        public void WorkingCapitalIsCurrentAssetsToCurrentLiabilities_NoneWithoutLiabilities()
        {
            // (1,000 + 1,000 + 1,000) over (1,500 + 500) is 3,000 over 2,000, or 1.5; with no
            // liabilities entered there is nothing to divide by, and the ratio is null.
            Assert.Equal(1.5m, BusinessPerformanceCheckManager.GetWorkingCapitalRatio(new FinancialModel { CashAmount = 1000, AmountOwedByClient = 1000, CurrentStockOnHand = 1000, AmountOwedByYou = 1500, BankOverDraft = 500 }));
            Assert.Null(BusinessPerformanceCheckManager.GetWorkingCapitalRatio(new FinancialModel { CashAmount = 1000 }));
        }

        [Fact]
        public void AnOptionalAmountIsCheckedAsItChanges_SaveWaitsWhileOneHasCents()
        {
            var form = new FinancialInputViewModel(null, null, BusinessCode.Autom001);

            // Setting Value alone updates IsValid and ErrorText, with no separate validate call;
            // an amount with cents fails and holds back saving until a whole amount replaces it.
            form.WageAmount.Value = "60000.50";
            Assert.False(form.WageAmount.IsValid);
            Assert.Equal(AppText.VAL0047, form.WageAmount.ErrorText);
            Assert.False(form.CanSaveOptionalInputs);

            form.WageAmount.Value = "60000";
            Assert.True(form.WageAmount.IsValid);
            Assert.True(form.CanSaveOptionalInputs);
        }
    }
}

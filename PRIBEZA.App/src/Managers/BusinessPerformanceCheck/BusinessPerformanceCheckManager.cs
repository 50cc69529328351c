using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Managers.BusinessPerformanceCheck
{
    /// <summary>
    /// The business performance check: the industries and businesses that have benchmarks in the
    /// chosen year, the result of a set of figures against their benchmark, and the figures kept
    /// between visits (one incomplete entry, and the last complete entry of each business).
    /// </summary>
    public class BusinessPerformanceCheckManager
    {
        #region Fields
        /// <summary>
        /// Preference keys. Renaming one leaves entries saved under the old key unread.
        /// </summary>
        private const string IncompleteInputKey = "bpc_incomplete_input";
        private const string CompleteInputsKey = "bpc_complete_inputs";
        private const int MonthsInYear = 12;

        /// <summary>
        /// Lazy creates the single instance once, even with concurrent first access.
        /// </summary>
        private static readonly Lazy<BusinessPerformanceCheckManager> _instance = new Lazy<BusinessPerformanceCheckManager>(() => new BusinessPerformanceCheckManager());
        #endregion

        #region Properties
        /// <summary>
        /// The one manager of the app.
        /// </summary>
        public static BusinessPerformanceCheckManager Instance => _instance.Value;

        /// <summary>
        /// The industry of each business that has a benchmark.
        /// </summary>
        public static readonly Lazy<List<BusinessType>> BusinessTypes = new Lazy<List<BusinessType>>(() => new List<BusinessType>
        {
            new BusinessType(IndustryCode.Auto, BusinessCode.Autom001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Drivi001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Fuel001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Motor001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Motor002),
            new BusinessType(IndustryCode.Auto, BusinessCode.Panel001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Towin001),
            new BusinessType(IndustryCode.Auto, BusinessCode.Tyre001),
            new BusinessType(IndustryCode.Building, BusinessCode.Airc001),
            new BusinessType(IndustryCode.Building, BusinessCode.Alarm001),
            new BusinessType(IndustryCode.Building, BusinessCode.Archi001),
            new BusinessType(IndustryCode.Building, BusinessCode.Block001),
            new BusinessType(IndustryCode.Building, BusinessCode.Brick001),
            new BusinessType(IndustryCode.Building, BusinessCode.Cabin001),
            new BusinessType(IndustryCode.Building, BusinessCode.Carpe001),
            new BusinessType(IndustryCode.Building, BusinessCode.Carpe002),
            new BusinessType(IndustryCode.Building, BusinessCode.Cemen001),
            new BusinessType(IndustryCode.Building, BusinessCode.Concr001),
            new BusinessType(IndustryCode.Building, BusinessCode.Elect002),
            new BusinessType(IndustryCode.Building, BusinessCode.Fence001),
            new BusinessType(IndustryCode.Building, BusinessCode.Glazi001),
            new BusinessType(IndustryCode.Building, BusinessCode.Lands001),
            new BusinessType(IndustryCode.Building, BusinessCode.Paint001),
            new BusinessType(IndustryCode.Building, BusinessCode.Plast001),
            new BusinessType(IndustryCode.Building, BusinessCode.Plumb001),
            new BusinessType(IndustryCode.Building, BusinessCode.Roofi001),
            new BusinessType(IndustryCode.Building, BusinessCode.Tilin001),
            new BusinessType(IndustryCode.Building, BusinessCode.Timbe001),
            new BusinessType(IndustryCode.Food, BusinessCode.Baker001),
            new BusinessType(IndustryCode.Food, BusinessCode.Bottl001),
            new BusinessType(IndustryCode.Food, BusinessCode.Cake001),
            new BusinessType(IndustryCode.Food, BusinessCode.Cater001),
            new BusinessType(IndustryCode.Food, BusinessCode.Chick001),
            new BusinessType(IndustryCode.Food, BusinessCode.Coffe001),
            new BusinessType(IndustryCode.Food, BusinessCode.Confe001),
            new BusinessType(IndustryCode.Food, BusinessCode.Delic001),
            new BusinessType(IndustryCode.Food, BusinessCode.Fish001),
            new BusinessType(IndustryCode.Food, BusinessCode.Fish002),
            new BusinessType(IndustryCode.Food, BusinessCode.Fresh001),
            new BusinessType(IndustryCode.Food, BusinessCode.Fruit001),
            new BusinessType(IndustryCode.Food, BusinessCode.Groce001),
            new BusinessType(IndustryCode.Food, BusinessCode.Healt002),
            new BusinessType(IndustryCode.Food, BusinessCode.Icec001),
            new BusinessType(IndustryCode.Food, BusinessCode.Kebab001),
            new BusinessType(IndustryCode.Food, BusinessCode.Pizza001),
            new BusinessType(IndustryCode.Food, BusinessCode.Pubs001),
            new BusinessType(IndustryCode.Food, BusinessCode.Resta001),
            new BusinessType(IndustryCode.Food, BusinessCode.Takea001),
            new BusinessType(IndustryCode.Health, BusinessCode.Chiro001),
            new BusinessType(IndustryCode.Health, BusinessCode.Denta001),
            new BusinessType(IndustryCode.Health, BusinessCode.Denta002),
            new BusinessType(IndustryCode.Health, BusinessCode.Healt001),
            new BusinessType(IndustryCode.Health, BusinessCode.Pharm001),
            new BusinessType(IndustryCode.Health, BusinessCode.Physi001),
            new BusinessType(IndustryCode.Health, BusinessCode.Veter001),
            new BusinessType(IndustryCode.Home, BusinessCode.Clean001),
            new BusinessType(IndustryCode.Home, BusinessCode.Clean002),
            new BusinessType(IndustryCode.Home, BusinessCode.Domes001),
            new BusinessType(IndustryCode.Home, BusinessCode.Lawn002),
            new BusinessType(IndustryCode.Home, BusinessCode.Machi001),
            new BusinessType(IndustryCode.Home, BusinessCode.Pest001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Barbe001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Beaut001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Child001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Haird001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Laund001),
            new BusinessType(IndustryCode.Personal, BusinessCode.Sport001),
            new BusinessType(IndustryCode.Printing, BusinessCode.Print001),
            new BusinessType(IndustryCode.Printing, BusinessCode.Print002),
            new BusinessType(IndustryCode.Retail, BusinessCode.Book001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Cloth001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Compu001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Craft001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Disco001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Elect001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Enter001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Floor001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Flori001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Footw001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Furni002),
            new BusinessType(IndustryCode.Retail, BusinessCode.Garde001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Gift001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Hardw001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Homew001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Lawn001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Manch001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Music001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Newsa001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Pets001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Pictu001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Sport002),
            new BusinessType(IndustryCode.Retail, BusinessCode.Stati001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Tobac001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Toya001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Video001),
            new BusinessType(IndustryCode.Retail, BusinessCode.Watch001),
            new BusinessType(IndustryCode.Transport, BusinessCode.Couri001),
            new BusinessType(IndustryCode.Transport, BusinessCode.Deliv001),
            new BusinessType(IndustryCode.Transport, BusinessCode.Furni001),
            new BusinessType(IndustryCode.Transport, BusinessCode.Road001),
            new BusinessType(IndustryCode.Education, BusinessCode.Tutor001)
        });

        /// <summary>
        /// The year whose benchmarks are used; the newest supported year until set.
        /// </summary>
        public int FinancialYear { get; set; }

        /// <summary>
        /// FinancialYear of 0 or below means the newest supported year. First throws when no
        /// bundled set matches the year, and Max throws when no year is supported.
        /// </summary>
        private List<IndustryBenchmark> Benchmarks => Data.Rates.IndustryBenchmarks.First(x => (int)x.Year == (FinancialYear > 0 ? FinancialYear : GetSupportedYears().Max())).Benchmarks.Value;
        #endregion

        #region Constructors
        private BusinessPerformanceCheckManager()
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The bundled benchmark years not after the configured latest year.
        /// </summary>
        public List<int> GetSupportedYears()
        {
            // Years after the configured year are hidden even when they are bundled.
            var configuredYear = RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.BusinessPerformanceCheckLatestYear);

            return Data.Rates.IndustryBenchmarks.Select(x => (int)x.Year).Where(x => x <= configuredYear).ToList();
        }

        /// <summary>
        /// The industries with at least one benchmarked business in the year.
        /// </summary>
        public IEnumerable<IndustryCode> GetIndustryCodes()
        {
            var codes = Benchmarks.Select(x => x.BusinessCode).ToList();

            // Industries follow the order of BusinessTypes.
            return BusinessTypes.Value.Where(x => codes.Contains(x.BusinessCode)).Select(x => x.IndustryCode).Distinct().ToList();
        }

        /// <summary>
        /// The benchmarked businesses of the industry in the year.
        /// </summary>
        public IEnumerable<BusinessCode> GetBusinessCodes(IndustryCode industryCode)
        {
            var codes = Benchmarks.Select(x => x.BusinessCode).ToList();

            return BusinessTypes.Value.Where(x => x.IndustryCode == industryCode && codes.Contains(x.BusinessCode)).Select(x => x.BusinessCode).ToList();
        }

        /// <summary>
        /// The business's benchmark in the year, or null when it has none.
        /// </summary>
        public IndustryBenchmark GetBenchmark(BusinessCode businessCode)
        {
            return Benchmarks.FirstOrDefault(x => x.BusinessCode == businessCode);
        }

        /// <summary>
        /// Projects the figures to a year's turnover, picks the benchmark band for that turnover and
        /// compares the cost of sales and total expenses (as percentages of income) with the band's
        /// ranges; adds the debt commitment and working capital read-outs.
        /// </summary>
        public ResultModel CalculateResult(IndustryBenchmark benchmark, FinancialModel financialModel)
        {
            // The business must be in BusinessTypes. Otherwise Find returns null and reading its
            // industry throws.
            var businessType = BusinessTypes.Value.Find(x => x.BusinessCode == financialModel.BusinessType);
            var months = financialModel.NumberOfMonthsFinancialData;
            var income = (decimal)financialModel.Income.GetValueOrDefault();
            // months must be at least 1. Example: 50,000 over 8 months gives 50,000 × 12 / 8 =
            // 75,000. Rounded to whole dollars, with halves rounded away from zero.
            var turnover = Math.Round(income * MonthsInYear / months, MidpointRounding.AwayFromZero);
            var range = GetTurnoverRange(benchmark, turnover);
            var costOfSales = GetCostOfSales(financialModel);
            // Total expenses include cost of sales. Example: cost of sales 17,000 plus wages
            // 10,000 and other costs 3,000 gives 30,000.
            var expenses = costOfSales + Sum(financialModel.WageAmount, financialModel.VehicleExpense, financialModel.InterestExpense, financialModel.OtherExpense);

            var result = new ResultModel
            {
                BusinessType = businessType,
                FinancialInput = financialModel,
                IndustryDescription = businessType.IndustryCode.GetDescription(),
                BusinessTypeDescription = businessType.BusinessCode.GetDescription(),
                NumberOfMonths = months == 1 ? "1 month" : $"{months} months",
                ProjectedTurnOverText = months == MonthsInYear ? "Annual turnover" : "Projected annual turnover",
                NumberOfMonthsFinancialData = turnover.FormatCurrencyWholeDollar(),
                CostOfSale = GetPercentage(costOfSales, income),
                ExpenseRatio = GetPercentage(expenses, income)
            };

            switch (range)
            {
                case TurnoverRange.BRange:
                    result.CostOfSaleMin = benchmark.B_Min_COGSP;
                    result.CostOfSaleMax = benchmark.B_Max_COGSP;
                    result.ExpenseMin = benchmark.B_Min_Total_Exp;
                    result.ExpenseMax = benchmark.B_Max_Total_Exp;
                    break;
                case TurnoverRange.CRange:
                    result.CostOfSaleMin = benchmark.C_Min_COGSP;
                    result.CostOfSaleMax = benchmark.C_Max_COGSP;
                    result.ExpenseMin = benchmark.C_Min_Total_Exp;
                    result.ExpenseMax = benchmark.C_Max_Total_Exp;
                    break;
                // Any range other than B or C takes the D figures.
                default:
                    result.CostOfSaleMin = benchmark.D_Min_COGSP;
                    result.CostOfSaleMax = benchmark.D_Max_COGSP;
                    result.ExpenseMin = benchmark.D_Min_Total_Exp;
                    result.ExpenseMax = benchmark.D_Max_Total_Exp;
                    break;
            }

            result.CostOfSaleDescription = GetRatioDescription("Your cost of goods sold is", result.CostOfSale, result.CostOfSaleMin, result.CostOfSaleMax);
            result.ExpenseRatioDescription = GetRatioDescription("Your total expenses are", result.ExpenseRatio, result.ExpenseMin, result.ExpenseMax);
            // Income less expenses for the period entered, not annualised, against the repayment
            // as entered.
            result.DebtCommitmentRatioDescription = GetDebtCommitmentDescription(income - expenses, financialModel.DebtRepayment);
            result.WorkingCapitalRatioDescription = GetWorkingCapitalDescription(financialModel);

            return result;
        }

        /// <summary>
        /// The band a year's turnover falls in: B up to BRangeMax, C up to CRangeMax, D above.
        /// </summary>
        public static TurnoverRange GetTurnoverRange(IndustryBenchmark benchmark, decimal turnover)
        {
            // Bounds are inclusive: a turnover equal to BRangeMax falls in B.
            return turnover <= benchmark.BRangeMax ? TurnoverRange.BRange : turnover <= benchmark.CRangeMax ? TurnoverRange.CRange : TurnoverRange.DRange;
        }

        /// <summary>
        /// Where a ratio lies against a range: below, within (bounds included) or above; None when
        /// the range is missing (-1).
        /// </summary>
        public static RatioRange GetRatioRange(double value, double min, double max)
        {
            // Any negative bound counts as missing, not only -1.
            if (min < 0 || max < 0)
            {
                return RatioRange.None;
            }

            // A value equal to min or max is Middle.
            return value < min ? RatioRange.Low : value > max ? RatioRange.High : RatioRange.Middle;
        }

        /// <summary>
        /// Current assets (cash, amounts owed to you, stock on hand) to current liabilities (amounts
        /// you owe, overdraft); null when there are no liabilities.
        /// </summary>
        public static decimal? GetWorkingCapitalRatio(FinancialModel financialModel)
        {
            var liabilities = Sum(financialModel.AmountOwedByYou, financialModel.BankOverDraft);

            if (liabilities == 0)
            {
                return null;
            }

            // Example: cash, debtors and stock of 15,000 against liabilities of 10,000 gives 1.50.
            return Math.Round(Sum(financialModel.CashAmount, financialModel.AmountOwedByClient, financialModel.CurrentStockOnHand) / liabilities, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Keeps the figures: a complete entry as the business's last result, otherwise as the
        /// entry to resume.
        /// </summary>
        public void SaveFinancialInput(FinancialModel financialModel, bool complete = false)
        {
            if (complete)
            {
                var completeInputs = GetCompleteInputs();
                // Replaces only that business's previous complete entry. The incomplete entry is
                // left as it was.
                completeInputs[financialModel.BusinessType] = financialModel;
                AppPreferences.SaveAppPreference(CompleteInputsKey, completeInputs);
            }
            else
            {
                // Only one entry to resume is kept. A new one replaces it, whatever its business.
                AppPreferences.SaveAppPreference(IncompleteInputKey, financialModel);
            }
        }

        /// <summary>
        /// The entry to resume, or null.
        /// </summary>
        public FinancialModel GetIncompleteInput()
        {
            return AppPreferences.GetAppPreference<FinancialModel>(IncompleteInputKey, null);
        }

        /// <summary>
        /// The business's last complete entry, or null.
        /// </summary>
        public FinancialModel GetPreviousCompleteInput(BusinessCode businessCode)
        {
            return GetCompleteInputs().TryGetValue(businessCode, out var financialModel) ? financialModel : null;
        }

        /// <summary>
        /// Forgets every kept entry.
        /// </summary>
        public void CleanAll()
        {
            AppPreferences.SaveAppPreference<FinancialModel>(IncompleteInputKey, null);
            AppPreferences.SaveAppPreference<Dictionary<BusinessCode, FinancialModel>>(CompleteInputsKey, null);
        }
        #endregion

        #region Private Methods
        private Dictionary<BusinessCode, FinancialModel> GetCompleteInputs()
        {
            // A missing or null value gives an empty dictionary. Changes stick only when the whole
            // dictionary is saved back.
            return AppPreferences.GetAppPreference<Dictionary<BusinessCode, FinancialModel>>(CompleteInputsKey, null) ?? new Dictionary<BusinessCode, FinancialModel>();
        }

        private static decimal Sum(params int?[] amounts)
        {
            // Null amounts count as zero. The sum is taken in decimal, so large ints cannot
            // overflow.
            return amounts.Sum(x => (decimal)x.GetValueOrDefault());
        }

        /// <summary>
        /// Opening stock plus purchases less the stock now on hand.
        /// </summary>
        private static decimal GetCostOfSales(FinancialModel financialModel)
        {
            // Negative when stock on hand exceeds opening stock plus purchases. Example: 5,000 +
            // 20,000 - 8,000 = 17,000.
            return Sum(financialModel.OpeningStock, financialModel.Purchase) - financialModel.CurrentStockOnHand.GetValueOrDefault();
        }

        private static double GetPercentage(decimal amount, decimal income)
        {
            // Zero income gives 0%. Otherwise rounded to a whole percent, halves away from zero:
            // 12.5 becomes 13.
            return income == 0 ? 0 : (double)Math.Round(amount * 100 / income, MidpointRounding.AwayFromZero);
        }

        private static FormattedString GetRatioDescription(string subject, double value, double min, double max)
        {
            string position;

            switch (GetRatioRange(value, min, max))
            {
                case RatioRange.Low:
                    position = "below";
                    break;
                case RatioRange.High:
                    position = "above";
                    break;
                case RatioRange.Middle:
                    position = "within";
                    break;
                default:
                    // Has no bold span and names no range.
                    return new FormattedString { Spans = { new Span { Text = $"{subject} {value}% of your turnover. There is no industry range for your turnover." } } };
            }

            return new FormattedString
            {
                Spans =
                {
                    new Span { Text = $"{subject} " },
                    new Span { Text = $"{value}%", FontAttributes = FontAttributes.Bold },
                    new Span { Text = $" of your turnover, {position} the industry range of {min}% to {max}%." }
                }
            };
        }

        private static string GetDebtCommitmentDescription(decimal netIncome, int? debtRepayment)
        {
            if (debtRepayment.GetValueOrDefault() == 0)
            {
                return "You have not entered any debt repayments.";
            }

            // Net income equal to the repayment counts as covering it.
            var covered = netIncome >= debtRepayment.Value ? "covers" : "does not cover";

            return $"Your income less expenses of {netIncome.FormatCurrencyWholeDollar()} {covered} your debt repayments of {((decimal)debtRepayment.Value).FormatCurrencyWholeDollar()}.";
        }

        private static string GetWorkingCapitalDescription(FinancialModel financialModel)
        {
            var ratio = GetWorkingCapitalRatio(financialModel);

            if (ratio == null)
            {
                return "You have not entered any liabilities, so there is no working capital ratio.";
            }

            // A ratio of exactly 1 counts as enough.
            var enough = ratio >= 1 ? "enough" : "not enough";

            return $"Your working capital ratio is {ratio:0.00} to 1: your current assets are {enough} to pay your current liabilities.";
        }
        #endregion
    }
}

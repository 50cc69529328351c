using PRIBEZA.App.Models.Rates;
using Xamarin.Forms;

namespace PRIBEZA.App.Models.BusinessPerformanceCheck
{
    /// <summary>
    /// The outcome of a business performance check: the figures, the ratios worked out from them
    /// and the industry ranges they are compared with. Ratios and ranges are percentages of turnover;
    /// a range of -1 means the industry has none.
    /// </summary>
    public class ResultModel
    {
        public BusinessType BusinessType { get; set; }

        public FinancialModel FinancialInput { get; set; }

        public string IndustryDescription { get; set; }

        public string BusinessTypeDescription { get; set; }

        /// <summary>
        /// The period the figures cover, for example "6 months".
        /// </summary>
        public string NumberOfMonths { get; set; }

        /// <summary>
        /// The heading of the turnover line: annual, or projected to a year when fewer months were entered.
        /// </summary>
        public string ProjectedTurnOverText { get; set; }

        /// <summary>
        /// The annual turnover worked out from the months of data, as currency.
        /// </summary>
        public string NumberOfMonthsFinancialData { get; set; }

        public double CostOfSale { get; set; }

        public double CostOfSaleMin { get; set; }

        public double CostOfSaleMax { get; set; }

        public FormattedString CostOfSaleDescription { get; set; }

        public double ExpenseRatio { get; set; }

        public double ExpenseMin { get; set; }

        public double ExpenseMax { get; set; }

        public FormattedString ExpenseRatioDescription { get; set; }

        public string DebtCommitmentRatioDescription { get; set; }

        public string WorkingCapitalRatioDescription { get; set; }
    }
}

using PRIBEZA.App.Models.Rates;

namespace PRIBEZA.App.Models.BusinessPerformanceCheck
{
    /// <summary>
    /// The figures a user enters in the business performance check, whole dollars; an amount left
    /// empty is null.
    /// </summary>
    public class FinancialModel
    {
        /// <summary>
        /// The business the figures are for.
        /// </summary>
        public BusinessCode BusinessType { get; set; }

        /// <summary>
        /// How many months of trading the figures cover (1 to 12).
        /// </summary>
        public int NumberOfMonthsFinancialData { get; set; }

        public int? Income { get; set; }

        public int? WageAmount { get; set; }

        public int? VehicleExpense { get; set; }

        public int? InterestExpense { get; set; }

        public int? OtherExpense { get; set; }

        public int? Purchase { get; set; }

        public int? DebtRepayment { get; set; }

        public int? CashAmount { get; set; }

        public int? AmountOwedByClient { get; set; }

        public int? OpeningStock { get; set; }

        public int? CurrentStockOnHand { get; set; }

        public int? AmountOwedByYou { get; set; }

        public int? BankOverDraft { get; set; }
    }
}

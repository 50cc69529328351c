using System;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    /// The dates and years the deduction records are measured against. A financial year is named
    /// by the year it ends in: FY2024 runs from 1 July 2023 to 30 June 2024.
    /// </summary>
    public static class DeductionYearsManager
    {
        /// <summary>
        /// The first financial year business (sole trader) records can be kept for.
        /// </summary>
        public static int SoleTraderRecordKeepingStartedFinancialYear => FinancialYear.FY2019.ToInteger();

        /// <summary>
        /// 1 July of the year before the one the financial year is named by.
        /// </summary>
        public static DateTime StartOfFinancialYearDate(FinancialYear financialYear)
        {
            return new DateTime(financialYear.ToInteger() - 1, DateExtensions.FinancialYearStartMonth, 1);
        }

        /// <summary>
        /// The last moment of 30 June of the year the financial year is named by.
        /// </summary>
        public static DateTime EndOfFinancialYearDate(FinancialYear financialYear)
        {
            return new DateTime(financialYear.ToInteger(), DateExtensions.FinancialYearStartMonth, 1).AddTicks(-1);
        }

        /// <summary>
        /// True when business records can be kept for the financial year.
        /// </summary>
        public static bool ValidYearForBusinessRecords(int financialYear)
        {
            return financialYear >= SoleTraderRecordKeepingStartedFinancialYear;
        }

        /// <summary>
        /// True when the first financial year is later than the second.
        /// </summary>
        public static bool IsGreaterThan(FinancialYear financialYear, int otherFinancialYear)
        {
            return financialYear.ToInteger() > otherFinancialYear;
        }
    }
}

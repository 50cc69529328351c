/*
 * Keeps a fixed table of per-kilometre car expense rates, each valid over a date range, and finds
 * the rate for a financial year. The lookup turns the year into its end-of-financial-year date and
 * returns the first table entry whose range contains that date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions;

namespace PRIBEZA.App.Managers.Deductions
{
    public static class CarExpenseRateManager
    {
        /// <summary>
        /// The list is checked in order. The first entry starts at DateTime.MinValue and the last
        /// ends at DateTime.MaxValue. Every other boundary comes from DeductionYearsManager's start
        /// and end dates for each financial year.
        /// </summary>
        public static List<CentsPerKMData> CentsPerKMList = new List<CentsPerKMData>()
        {
            new CentsPerKMData
            {
                CentsPerKM = 0.66m,
                ValidFromDate = DateTime.MinValue,
                ValidToDate = DeductionYearsManager.EndOfFinancialYearDate(FinancialYear.FY2018)
            },

            new CentsPerKMData
            {
                CentsPerKM = 0.68m,
                ValidFromDate = DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2019),
                ValidToDate = DeductionYearsManager.EndOfFinancialYearDate(FinancialYear.FY2020)
            },
            new CentsPerKMData
            {
                CentsPerKM = 0.72m,
                ValidFromDate = DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2021),
                ValidToDate = DeductionYearsManager.EndOfFinancialYearDate(FinancialYear.FY2022)
            },

            new CentsPerKMData
            {
                CentsPerKM = 0.78m,
                ValidFromDate = DeductionYearsManager.StartOfFinancialYearDate(FinancialYear.FY2023),
                ValidToDate = DateTime.MaxValue
            }
        };

        /// <summary>
        /// Get the cents per KM for a specific financial year.
        /// </summary>
        /// <param name="financialYear">Queried financial year</param>
        public static decimal GetCentsPerKM(int financialYear)
        {
            DateTime eofyDate = financialYear.GetEndOfFinancialYearDateTime();
            // Both bounds are inclusive. A year whose end date is on or after the FY2023 start
            // date matches the 0.78 entry. If no entry contains the date, FirstOrDefault returns
            // 0m rather than throwing.
            return CentsPerKMList.Where(x => x.ValidFromDate <= eofyDate && x.ValidToDate >= eofyDate).Select(x => x.CentsPerKM).FirstOrDefault();
        }
    }
}

/*
 * Describes withholding data for a financial year as a tree: schedules hold numbered scales, and
 * each scale holds coefficient rows keyed by a weekly earnings threshold with coefficients A and
 * B. The schedule list is lazy and built on first access to Value.
 */
using PRIBEZA.App.Common;
using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Rates
{
    public class WitholdingSchedules
    {
        public FinancialYear Year { get; set; }

        public Lazy<List<WitholdingSchedule>> Schedules { get; set; }
    }

    public class WitholdingSchedule
    {
        public int Schedule { get; set; }

        public List<WitholdingScale> Scales { get; set; }
    }

    public class WitholdingScale
    {
        public int Scale { get; set; }

        public List<WitholdingCoefficients> Coefficients { get; set; }
    }

    public class WitholdingCoefficients
    {
        /// <summary>
        /// The parameter weeklyEarningThreshold fills WeeklyEarningsThreshold; all three values are
        /// decimal, so they keep exact base-ten digits.
        /// </summary>
        public WitholdingCoefficients(decimal weeklyEarningThreshold, decimal coefficientA, decimal coefficientB)
        {
            WeeklyEarningsThreshold = weeklyEarningThreshold;
            CoefficientA = coefficientA;
            CoefficientB = coefficientB;
        }

        public decimal WeeklyEarningsThreshold { get; set; }

        public decimal CoefficientA { get; set; }

        public decimal CoefficientB { get; set; }
    }
}

/*
 * Attribute that ties an enum member to a FinancialYear; OnboardingScreens uses it to mark the
 * year of each screen.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class FinancialYearAttribute : Attribute
    {
        public FinancialYearAttribute(Common.FinancialYear financialYear)
        {
            FinancialYear = financialYear;
        }

        public Common.FinancialYear FinancialYear { get; set; }
    }
}

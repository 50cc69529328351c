/*
 * Enum of onboarding screens. Every member except Default is tagged with the FinancialYear it
 * belongs to. A screen named for July of a year maps to the following year: July2016 carries
 * FY2017, and July2017 and CloudBackup2017 both carry FY2018.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum OnboardingScreens
    {
        Default,

        [FinancialYear(Common.FinancialYear.FY2017)]
        July2016,

        [FinancialYear(Common.FinancialYear.FY2018)]
        July2017,

        [FinancialYear(Common.FinancialYear.FY2018)]
        CloudBackup2017,

        [FinancialYear(Common.FinancialYear.FY2019)]
        July2018,

        [FinancialYear(Common.FinancialYear.FY2020)]
        July2019,

        [FinancialYear(Common.FinancialYear.FY2021)]
        July2020,

        [FinancialYear(Common.FinancialYear.FY2022)]
        July2021,

        [FinancialYear(Common.FinancialYear.FY2023)]
        July2022,

        [FinancialYear(Common.FinancialYear.FY2024)]
        July2023
    }
}

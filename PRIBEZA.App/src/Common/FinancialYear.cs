/*
 * Enum of financial years whose values equal the year: (int)FinancialYear.FY2020 is 2020, and
 * (FinancialYear)2020 gives FY2020.
 */
namespace PRIBEZA.App.Common
{
    public enum FinancialYear
    {
        FY2016 = 2016,
        FY2017 = 2017,
        FY2018 = 2018,
        FY2019 = 2019,
        FY2020 = 2020,
        FY2021 = 2021,
        FY2022 = 2022,
        FY2023 = 2023,
        FY2024 = 2024,
    }
}

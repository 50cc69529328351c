/*
 * Names a long and a short financial-year format; Long is 0.
 */
namespace PRIBEZA.App.Extensions
{
    public enum FinancialYearFormat
    {
        Long,
        Short
    }
}

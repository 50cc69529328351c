/*
 * Optional input categories; Expenses is zero and therefore the default.
 */
namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    public enum OptionalInputType
    {
        Expenses,
        Assets,
        Liabilities
    }
}

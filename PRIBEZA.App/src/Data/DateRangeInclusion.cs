/*
 * Whether a date range filter keeps items inside or outside it.
 */
namespace PRIBEZA.App.Data
{
    public enum DateRangeInclusion
    {
        Inside,
        Outside
    }
}

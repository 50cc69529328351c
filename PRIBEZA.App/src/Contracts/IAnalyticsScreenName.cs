/*
 * Implemented by types that report a screen name for analytics.
 */
namespace PRIBEZA.App.Contracts
{
    public interface IAnalyticsScreenName
    {
        string AnalyticsScreenName { get; }
    }
}

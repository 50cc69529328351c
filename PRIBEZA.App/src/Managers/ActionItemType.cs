/*
 * Four kinds of action item, numbered implicitly from 0 in declared order.
 */
namespace PRIBEZA.App.Managers
{
    public enum ActionItemType
    {
        AndroidSecurityProviderCheck,
        UpgradeDatabase,
        ImportDatabase,
        AnalyticsPrompt
    }
}

/*
 * Four tax-time statuses; OnboardingRequired is 0 and so the default value.
 */
namespace PRIBEZA.App.Managers.TaxTimeLifecycle
{
    public enum Status
    {
        OnboardingRequired,
        LodgementExpected,
        LodgementReceived,
        LodgementNotNecessary
    }
}

/*
 * Enum of app onboarding screen sets: Default, which is 0, and July2021.
 */
namespace PRIBEZA.App.Common
{
    public enum AppOnboardingScreens
    {
        Default,
        July2021
    }
}

/*
 * Lets a type report asynchronously whether onboarding is required before navigation.
 */
using System.Threading.Tasks;

namespace PRIBEZA.App.Contracts
{
    public interface INavigationPrerequisite
    {
        Task<bool> OnboardingRequired();
    }
}

/*
 * Picks the heading and message for the first onboarding page from the new-user flag. New users
 * get a welcome text and existing users get a what's-new text.
 */
using PRIBEZA.App.Models;
using System;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    public class WelcomeOnboardingViewModel : BaseOnboardingContentViewModel<WelcomeOnboardingViewModel>
    {
        public string Heading { get; set; }
        public string Message { get; set; }
        public WelcomeOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext, isFirstLoad)
        {
            // IsNewUser is already set by the base constructor, so it can be read here.
            if (IsNewUser)
            {
                Heading = "Welcome to the PRIBEZA app";
                Message = "There are a range of features to explore including some of our most used tools and calculators.";
            }
            else
            {
                Heading = "What's new";
                Message = "This update offers a range of new features and keeps our most used tools and calculators.";
            }
        }
    }
}

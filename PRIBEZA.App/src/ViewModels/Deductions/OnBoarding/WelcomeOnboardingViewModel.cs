using System;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.Deductions.OnBoarding
{
    /// <summary>
    /// The first myDeductions onboarding page, shown to users who have no records yet.
    /// </summary>
    public class WelcomeOnboardingViewModel : BaseViewModel<WelcomeOnboardingViewModel>
    {
        public WelcomeOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isNewUser) : base(analyticsContext)
        {
            Title = isNewUser ? "Welcome to myDeductions" : "Welcome back to myDeductions";
            Message = "Keep your work-related expenses, trips and business income in one place, ready for tax time.";
        }

        public string Title { get; }

        public string Message { get; }
    }
}

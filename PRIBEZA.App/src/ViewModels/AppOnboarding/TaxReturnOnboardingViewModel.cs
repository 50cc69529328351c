/*
 * View model for the tax return onboarding page. It only passes the analytics context and the
 * new-user flag to the base class.
 */
using PRIBEZA.App.Models;
using System;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    public class TaxReturnOnboardingViewModel : BaseOnboardingContentViewModel<TaxReturnOnboardingViewModel>
    {
        public TaxReturnOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext, isFirstLoad)
        {
        }

    }
}

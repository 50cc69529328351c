/*
 * View model for the deductions onboarding page. It only passes the analytics context and the
 * new-user flag to the base class.
 */
using PRIBEZA.App.Models;
using System;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    public class MyDeductionsOnboardingViewModel : BaseOnboardingContentViewModel<MyDeductionsOnboardingViewModel>
    {
        public MyDeductionsOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext, isFirstLoad)
        {
        }
    }
}

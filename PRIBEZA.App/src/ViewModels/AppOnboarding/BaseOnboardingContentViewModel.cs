using PRIBEZA.App.Models;
using System;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    /// <summary>
    /// Base for the content pages of onboarding, carrying the new or existing user flag into each
    /// page.
    /// </summary>
    public class BaseOnboardingContentViewModel<T> : BaseViewModel<T>
    {
        // This is the flag to indicate whether this view model (used for different pages) is used by a
        // new user or an existing user. The idea here is to provide a base view model which expose
        // an option for the sub class to adjust their behaviour
        protected bool IsNewUser { get; private set; }

        public BaseOnboardingContentViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext)
        {
            IsNewUser = isFirstLoad;
        }
    }
}

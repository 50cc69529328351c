/*
 * Shows the onboarding welcome content as a Xamarin.Forms view whose binding context is a view
 * model built from the analytics context factory and the new-user flag, and the same flag picks
 * the analytics screen name it reports.
 */
using System;
using Xamarin.Forms.Xaml;

using PRIBEZA.App.Contracts;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using PRIBEZA.App.Models;


namespace PRIBEZA.App.Views.Deductions.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeOnboardingView : Xamarin.Forms.ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName { get; private set; }

        public string PageTitle { get; }

        public WelcomeOnboardingView(Func<AnalyticsContext> analyticsContext, bool isNewUser)
        {
            InitializeComponent();

            ViewModel = new WelcomeOnboardingViewModel(analyticsContext, isNewUser);
            // New users report the Welcome name, returning users the Welcome Back name.
            AnalyticsScreenName = isNewUser ? "myDeductions Onboarding Welcome" : "myDeductions Onboarding Welcome Back";
            PageTitle = "";
        }

        public WelcomeOnboardingViewModel ViewModel
        {
            // Yields null if BindingContext has been replaced with another type.
            get { return BindingContext as WelcomeOnboardingViewModel; }
            private set { BindingContext = value; }
        }

    }
}

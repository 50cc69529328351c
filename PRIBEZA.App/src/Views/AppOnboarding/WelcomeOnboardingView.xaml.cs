/*
 * Shows an onboarding content view bound to a WelcomeOnboardingViewModel, and sets its page title
 * and analytics screen name from the first-load flag.
 */
using System;
using System.Runtime.CompilerServices;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.AppOnboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Contracts;

namespace PRIBEZA.App.Views.AppOnboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WelcomeOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName { get; set; }
        public string PageTitle { get; set; }

        public WelcomeOnboardingView(Func<AnalyticsContext> analyticsContext, bool isFirstLoad)
        {
            InitializeComponent ();
            // The analytics context delegate and first-load flag go unchanged to the view model,
            // which becomes the binding source for the XAML loaded just above.
            BindingContext = new WelcomeOnboardingViewModel(analyticsContext, isFirstLoad);
            // For example, isFirstLoad true gives "Welcome" and "Onboarding Welcome", and false
            // gives "Updated" and "Onboarding Updated".
            PageTitle = isFirstLoad ? "Welcome" : "Updated";
            AnalyticsScreenName = isFirstLoad ? "Onboarding Welcome" : "Onboarding Updated";
        }
    }
}

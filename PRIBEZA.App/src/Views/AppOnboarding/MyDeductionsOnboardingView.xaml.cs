/*
 * Shows the deductions step of app onboarding as a XAML-compiled view that reports a fixed
 * analytics screen name and page title, and binds to a view model built from the caller's
 * analytics context factory and first-load flag.
 */
using System;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.AppOnboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.AppOnboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDeductionsOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName => "Onboarding Deductions";
        public string PageTitle => "Deductions";
        public MyDeductionsOnboardingView(Func<AnalyticsContext> analyticsContext, bool isFirstLoad)
        {
            InitializeComponent();
            // Set after InitializeComponent so the controls built from the XAML exist and inherit
            // this binding context.
            BindingContext = new MyDeductionsOnboardingViewModel(analyticsContext, isFirstLoad);
        }
    }
}

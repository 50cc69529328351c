/*
 * Shows the tax-affairs onboarding screen with a fixed analytics name and title, and passes the
 * analytics context factory and first-load flag to a new view model used as its binding context.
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
    public partial class TaxReturnOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName { get { return "Onboarding Tax Affairs"; } }

        public string PageTitle
        {
            get { return "Tax affairs"; }
        }

        public TaxReturnOnboardingView(Func<AnalyticsContext> analyticsContext, bool isFirstLoad)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the loaded XAML elements bind to this view model.
            BindingContext = new TaxReturnOnboardingViewModel(analyticsContext, isFirstLoad);
        }
    }
}

/*
 * Onboarding view for reporting and analytics sharing that exposes a fixed analytics screen name
 * and title, and binds its XAML to a view model built from the constructor arguments.
 */
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.AppOnboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.AppOnboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageDataSharingOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName => "Onboarding Reporting And Analytics";
        public string PageTitle => "Reporting & analytics";

        public ManageDataSharingOnboardingView(System.Func<AnalyticsContext> analyticsContext, bool isFirstLoad)
        {
            InitializeComponent();
            // The context arrives as a delegate rather than a value, so the view model can obtain
            // it when needed.
            BindingContext = new ManageDataSharingOnboardingViewModel(analyticsContext, isFirstLoad);
        }
    }
}

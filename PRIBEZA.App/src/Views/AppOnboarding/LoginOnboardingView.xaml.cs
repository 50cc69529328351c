/*
 * Onboarding content view that loads its compiled XAML and binds to a new view model built from an
 * analytics context factory and a first-load flag.
 */
using PRIBEZA.App.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.ViewModels;
using PRIBEZA.App.ViewModels.AppOnboarding;

namespace PRIBEZA.App.Views.AppOnboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginOnboardingView : ContentView, IAnalyticsScreenName
    {
        /// <summary>
        /// Fixed name for IAnalyticsScreenName, separate from PageTitle.
        /// </summary>
        public string AnalyticsScreenName { get { return "Onboarding Personalised View"; } }

        public string PageTitle { get { return "Personalised view"; } }

        public LoginOnboardingView(Func<AnalyticsContext> analyticsContext, bool isFirstLoad)
        {
            // XAML elements are created first, so their bindings pick up the context set below.
            InitializeComponent();

            // The analytics context goes in as a factory, not an evaluated value.
            this.BindingContext = new LoginOnboardingViewModel(analyticsContext, isFirstLoad);
        }
    }
}

/*
 * Onboarding upload view that builds its own view model from an analytics context factory and
 * stores it as the binding context.
 */
using System;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Deductions.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName => "myDeductions Onboarding Tax Time Upload";
        public string PageTitle { get; }

        public UploadOnboardingView(Func<AnalyticsContext> analyticsContext)
        {
            InitializeComponent();
            // Setting the view model assigns BindingContext, so XAML bindings resolve against it.
            ViewModel = new UploadOnboardingViewModel(analyticsContext);
            PageTitle = "";
        }

        public UploadOnboardingViewModel ViewModel
        {
            // Yields null if BindingContext is later replaced by an object of another type.
            get { return BindingContext as UploadOnboardingViewModel; }
            private set { BindingContext = value; }
        }
    }
}

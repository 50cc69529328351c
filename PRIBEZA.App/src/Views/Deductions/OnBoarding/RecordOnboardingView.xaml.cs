/*
 * A content view that reports an analytics screen name and creates its own view model, installing
 * it as the binding context that its XAML bindings resolve against.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Contracts;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using FFImageLoading.Forms;

namespace PRIBEZA.App.Views.Deductions.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordOnboardingView : ContentView, IAnalyticsScreenName
    {
        public string AnalyticsScreenName => "myDeductions Onboarding Capture Records";

        public string PageTitle { get; }

#pragma warning disable CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        public RecordOnboardingView(Func<AnalyticsContext> analyticsContext)
#pragma warning restore CS8618 // Non-nullable field must contain a non-null value when exiting constructor. Consider declaring as nullable.
        {
            InitializeComponent();
            // Passes the analytics context factory through unevaluated, so the view model obtains
            // the context only when it invokes it.
            ViewModel = new RecordOnboardingViewModel(analyticsContext);
            // Being get-only, the title can be assigned only here.
            PageTitle = "";
        }

        public RecordOnboardingViewModel ViewModel
        {
            // Yields null whenever the binding context holds anything other than a
            // RecordOnboardingViewModel.
            get => BindingContext as RecordOnboardingViewModel;
            private set => BindingContext = value;
        }
    }
}

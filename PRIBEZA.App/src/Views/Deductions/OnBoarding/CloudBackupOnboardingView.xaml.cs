/*
 * Loads the compiled XAML, then builds a view model from the analytics context factory and records
 * flag and makes it the binding context.
 */
using System;
using System.CodeDom.Compiler;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XamlCompilationOptions = Xamarin.Forms.Xaml.XamlCompilationOptions;

namespace PRIBEZA.App.Views.Deductions.OnBoarding
{
	[XamlCompilation ( XamlCompilationOptions.Compile )]
	public partial class CloudBackupOnboardingView : ContentView, IAnalyticsScreenName
	{
		public string AnalyticsScreenName => "myDeductions Onboarding Back Up";
		public string PageTitle { get; }

		public CloudBackupOnboardingView(Func<AnalyticsContext> analyticsContext, bool hasRecords)
		{
			InitializeComponent ();
			// Set after InitializeComponent, so bindings built from the XAML use this view model
			// as their source.
			ViewModel = new CloudBackupOnboardingViewModel(analyticsContext, hasRecords);
			PageTitle = "";
		}

		public CloudBackupOnboardingViewModel ViewModel
		{
			// Yields null if the binding context is replaced by another type.
			get { return BindingContext as CloudBackupOnboardingViewModel; }
			private set { BindingContext = value; }
		}
	}
}

/*
 * Hosts the deductions onboarding carousel as a page, with its state held in
 * OnboardingHostViewModel. Property changes on the view model drive the page chrome: a Skip
 * toolbar item follows CanSkipScreen, and the back button follows IsBackVisible. The view model's
 * Setup and Teardown run as the page appears and disappears, and back navigation is passed to its
 * BackCommand. The analytics screen name comes from the current carousel item.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using PRIBEZA.App.Components;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.OnBoarding;
using PRIBEZA.App.Views.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Deductions.OnBoarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingHostView : BaseContentPage<OnboardingHostViewModel>
    {
        /// <summary>
        /// Null when the item at CurrentPosition does not implement IAnalyticsScreenName.
        /// </summary>
        public override string AnalyticsScreenName =>
            (ViewModel.ViewList[ViewModel.CurrentPosition] as IAnalyticsScreenName)?.AnalyticsScreenName;

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public OnboardingHostView(Stopwatch analyticsScreenTimer, bool isNewUser, bool hasRecords) : base(analyticsScreenTimer)
        {
            InitializeComponent();
            // Starts with no back button until IsBackVisible turns it on.
            BackButton = BackButtonIcon.None;
            BindingContext = ViewModel = new OnboardingHostViewModel(AnalyticsContext, isNewUser, hasRecords);
            ViewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        ~OnboardingHostView()
        {
            ViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(OnboardingHostViewModel.CanSkipScreen))
            {
                if (ViewModel.CanSkipScreen)
                {
                    this.AddToolbarItem(ToolbarItemType.Skip, ViewModel.SkipCloudConnectCommand, string.Empty, false);
                }
                else
                {
                    // Removal is by the item's text, while adding uses the Skip item type.
                    this.RemoveToolbarItem(AppText.Skip);
                }
            }

            if (e.PropertyName == nameof(OnboardingHostViewModel.IsBackVisible))
            {
                if (ViewModel.IsBackVisible)
                {
                    BackButton = BackButtonIcon.Auto;
                }
                else
                {
                    BackButton = BackButtonIcon.None;
                }

                // Raised by hand so the page chrome picks up the new BackButton value.
                OnPropertyChanged(BackButtonProperty.PropertyName);
            }
        }

        private void CarouselView_PositionChanged(object sender, PositionChangedEventArgs e)
        {
            // Reports a screen view each time the carousel moves to another item.
            SendScreenView();
        }

        public override Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            try
            {
                var thickness = base.GetPagePadding(type);
                // Moves the base side and bottom insets onto BottomLayout with no top inset, while
                // the page itself gets zero padding so the carousel can fill it edge to edge.
                BottomLayout.Padding = new Thickness(thickness.Left, 0, thickness.Right, thickness.Bottom);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
            // Zero is returned even when the inset step failed and was logged.
            return new Thickness(0);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.Setup();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.Teardown();
        }

        public override Task OnBack()
        {
            try
            {
                ViewModel.BackCommand.Execute(null);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex, false);
            }
            // Completes at once, because any error from BackCommand is logged here rather than
            // passed to the caller.
            return Task.CompletedTask;
        }
    }
}

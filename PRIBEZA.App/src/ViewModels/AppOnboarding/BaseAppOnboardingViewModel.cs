/*
 * Runs a paged onboarding flow: it builds an ordered list of content views at construction, tracks
 * the index of the one shown, and derives the button text and back-button visibility from that
 * index. The CurrentPosition setter is where those derived properties are refreshed, so both
 * commands move through it. The forward command first saves any view whose binding context
 * implements ISavable, then either advances or, on the last view, records the onboarding screen as
 * shown and replaces the main page with the dashboard. Existing users get four views and new users
 * get five.
 */
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models;
using PRIBEZA.App.Views.AppOnboarding;
using PRIBEZA.App.Views.Dashboard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.AppOnboarding
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class BaseAppOnboardingViewModel : BaseViewModel<BaseAppOnboardingViewModel>
    {
        #region Properties

        /// <summary>
        /// Starts at the default 0, so the welcome view is current from construction without the
        /// setter being called.
        /// </summary>
        private int _currentPosition;
        public int CurrentPosition
        {
            get { return _currentPosition; }

            set
            {
                _currentPosition = value;
                TriggerPropertyChanged(nameof(CurrentPosition));
                UpdateProperties();
            }
        }

        /// <summary>
        /// A negative position yields null, which HandleButtonCommand treats as nothing to do.
        /// </summary>
        public ContentView CurrentView => CurrentPosition > -1 ? ViewList[CurrentPosition] : null;

        private string _buttonText;
        public string ButtonText
        {
            get =>  _buttonText;
            set
            {
                _buttonText = value;
                TriggerPropertyChanged(nameof(ButtonText));
            }
        }

        private bool _isBackVisible;
        public bool IsBackVisible
        {
            get => _isBackVisible;
            set
            {
                _isBackVisible = value;
                TriggerPropertyChanged(nameof(IsBackVisible));
            }
        }

       
        private ObservableCollection<ContentView> _viewList;

        public ObservableCollection<ContentView> ViewList
        {
            get { return _viewList; }
            set 
            {
                _viewList = value;
                TriggerPropertyChanged(nameof(ViewList));
            }
        }

        public bool IsNewUser { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// A new Command instance is built each time the property is read.
        /// </summary>
        public ICommand ButtonCommand => new Command(async () => await HandleButtonCommand());

        public ICommand BackCommand => new Command(() => HandleBackCommand());

        #endregion

        #region Constructor

        /// <summary>
        /// IsNewUser must be assigned before InitialiseCollection, because the new-user flag
        /// decides which views are added.
        /// </summary>
        public BaseAppOnboardingViewModel(Func<AnalyticsContext> analyticsContext, bool isFirstLoad) : base(analyticsContext)
        {
            IsNewUser = isFirstLoad;
            IsBackVisible = false;
            InitialiseCollection();
        }

        #endregion

        #region Private Methods

        private void HandleBackCommand()
        {
            // Stops at the first view so the position never goes below zero.
            if (CurrentPosition == 0)
            {
                return;
            }

            CurrentPosition--;
            IsBackVisible = CurrentView.GetType() != typeof(WelcomeOnboardingView);
        }

        private async Task HandleButtonCommand()
        {
            var currentView = CurrentView;

            if (currentView != null)
            {
                // Saving comes before navigation, so choices made on the last view are stored
                // before the dashboard replaces the flow.
                if (currentView.BindingContext is ISavable viewModel)
                {
                    await viewModel.Save();
                }

                // The last view is found by comparing types, which works because each view type
                // appears only once in the list.
                if (currentView.GetType() == ViewList.Last().GetType())
                {
                    Settings.LastDisplayedAppOnboardingScreen = Common.AppOnboardingScreens.July2021;
                    AppNavigation.MainNavigationPage = new Controls.CustomNavigationPage(new DashboardView());
                    Application.Current.MainPage = AppNavigation.MainNavigationPage;
                }
                else
                {
                    CurrentPosition++;
                }
            }
        }

        void InitialiseCollection()
        {
            var views = new List<ContentView>
            {
                new WelcomeOnboardingView(AnalyticsContext, IsNewUser),
                new LoginOnboardingView(AnalyticsContext, IsNewUser),
                new TaxReturnOnboardingView(AnalyticsContext, IsNewUser)
            };

            // A new user gets Welcome, Login, TaxReturn, MyDeductions and ManageDataSharing (five
            // views); an existing user gets the same list without MyDeductions (four).
            if (IsNewUser)
            {
                views.Add(new MyDeductionsOnboardingView(AnalyticsContext, IsNewUser));
            }

            views.Add(new ManageDataSharingOnboardingView(AnalyticsContext, IsNewUser));

            ViewList = new ObservableCollection<ContentView>(views);
            // The position setter has not run yet, so the button text and back visibility for
            // position 0 are set here.
            UpdateProperties();
        }

        private void UpdateProperties()
        {
            // The null-conditional covers a null CurrentView from a negative position.
            var viewType = CurrentView?.GetType();

            // The welcome check comes first, so the welcome view always reads "See highlights"
            // even though the last-view check could also match it.
            if (viewType == typeof(WelcomeOnboardingView))
            {
                ButtonText = "See highlights";
            }
            else if (viewType == ViewList.LastOrDefault().GetType())
            {
                ButtonText = "Get started";
            }
            else
            {
                ButtonText = "Next";
            }

            IsBackVisible = viewType != typeof(WelcomeOnboardingView);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Messages;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions;
using PRIBEZA.App.Views.Deductions.BackupShare.Cloud;
using PRIBEZA.App.Views.Deductions.OnBoarding;
using PRIBEZA.App.Views.Deductions.Personalisation;
using TinyMessenger;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.OnBoarding
{
    /// <summary>
    /// Steps through the myDeductions onboarding pages: welcome (new users only), capturing
    /// records, upload and cloud backup. On the cloud page the button opens the guide to connecting
    /// the cloud drive, which goes on from there, and the page can be skipped while no drive is
    /// connected. The last page opens myDeductions' home in the onboarding's place, or the profile
    /// setup when the profile is not set yet.
    /// </summary>
    public class OnboardingHostViewModel : BaseViewModel<OnboardingHostViewModel>
    {
        private int _currentPosition;
        private string _buttonText;
        private bool _isBackVisible;
        private bool _canSkipScreen;
        private TinyMessageSubscriptionToken _cloudStatusToken;

        public OnboardingHostViewModel(Func<AnalyticsContext> analyticsContext, bool isNewUser, bool hasRecords) : base(analyticsContext)
        {
            var views = new List<ContentView>();
            if (isNewUser)
            {
                views.Add(new WelcomeOnboardingView(analyticsContext, isNewUser));
            }

            views.Add(new RecordOnboardingView(analyticsContext));
            views.Add(new UploadOnboardingView(analyticsContext));
            views.Add(new CloudBackupOnboardingView(analyticsContext, hasRecords));
            ViewList = new ObservableCollection<ContentView>(views);
            UpdateProperties();
        }

        #region Properties

        public ObservableCollection<ContentView> ViewList { get; set; }

        /// <summary>
        /// Every set refreshes the button, skip and back state.
        /// </summary>
        public int CurrentPosition
        {
            get => _currentPosition;
            set
            {
                _currentPosition = value;
                TriggerPropertyChanged(nameof(CurrentPosition));
                UpdateProperties();
            }
        }

        public string ButtonText
        {
            get => _buttonText;
            set => SetProperty(ref _buttonText, value);
        }

        public bool IsBackVisible
        {
            get => _isBackVisible;
            set => SetProperty(ref _isBackVisible, value);
        }

        /// <summary>
        /// True on the cloud page while no cloud drive is connected.
        /// </summary>
        public bool CanSkipScreen
        {
            get => _canSkipScreen;
            set => SetProperty(ref _canSkipScreen, value);
        }

        private bool IsCloudPage => ViewList[CurrentPosition] is CloudBackupOnboardingView;

        #endregion

        #region Commands

        public ICommand ButtonCommand => new Command(async () => await HandleButton());

        public ICommand SkipCloudConnectCommand => new Command(async () => await Next());

        public ICommand BackCommand => new Command(() =>
        {
            if (CurrentPosition > 0)
            {
                CurrentPosition--;
            }
        });

        #endregion

        #region Methods

        /// <summary>
        /// Follows cloud connection changes while the page is shown.
        /// </summary>
        public void Setup()
        {
            _cloudStatusToken = ServiceUtilities.Messenger.Subscribe<CloudStatusChangedMessage>(_ => UpdateProperties());
            UpdateProperties();
        }

        public void Teardown()
        {
            if (_cloudStatusToken != null)
            {
                ServiceUtilities.Messenger.Unsubscribe<CloudStatusChangedMessage>(_cloudStatusToken);
                _cloudStatusToken = null;
            }
        }

        private async Task HandleButton()
        {
            try
            {
                if (IsCloudPage && !ServiceUtilities.CloudBackupService.HasConnected())
                {
                    await AppNavigation.PushPage(new OnboardingCloudGuideView(), popPreviousPage: true);
                    return;
                }

                await Next();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async Task Next()
        {
            if (CurrentPosition < ViewList.Count - 1)
            {
                CurrentPosition++;
                return;
            }

            Teardown();
            await End();
        }

        /// <summary>
        /// The onboarding's end: myDeductions' home, or its profile setup while the profile is not
        /// set, opens in place of the page on top, as the onboarding stood in place of the home.
        /// </summary>
        public static Task End() =>
            AppNavigation.PushPage(ClientTypeManager.Instance.HasSetProfile() ? new MyDeductionsView() : (Page)new PersonalisationInitialiseView(null), popPreviousPage: true);

        private void UpdateProperties()
        {
            var connected = ServiceUtilities.CloudBackupService?.HasConnected() == true;
            CanSkipScreen = IsCloudPage && !connected;
            ButtonText = CanSkipScreen ? "Connect" : CurrentPosition == ViewList.Count - 1 ? "Get started" : "Next";
            IsBackVisible = CurrentPosition > 0;
        }

        #endregion
    }
}

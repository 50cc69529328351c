/*
 * Backs the settings screen. Two toggles mirror the usage-data and crash-reporting preferences in
 * Settings, write changes back and switch the matching services on or off. MenuItems lists the
 * sub-pages and is built lazily on first read.
 */
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Menus;
using PRIBEZA.App.Views.Settings;
using Microsoft.AppCenter.Crashes;

namespace PRIBEZA.App.ViewModels.Settings
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class SettingsViewModel : BaseViewModel<SettingsViewModel>
    {
        #region Private Fields

        private bool _hasSendUsageDataEnable;
        private bool _hasCrashReportingEnabled;
        private ExtendedObservableCollection<MenuItemViewModel> _menuItems;

        #endregion

        #region Constructors

        /// <summary>
        /// The fields start from the stored values without going through the setters, so opening
        /// the page causes no writes or events.
        /// </summary>
        public SettingsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            _hasSendUsageDataEnable = Settings.SendUsageData;
            _hasCrashReportingEnabled = Settings.CrashReportingEnabled;
        }

        #endregion

        #region Public Properties

        public bool HasSendUsageDataEnable
        {
            get => _hasSendUsageDataEnable;
            set
            {
                if (_hasSendUsageDataEnable == value)
                {
                    return;
                }

                // The value is persisted first, then bindings are notified, then analytics is
                // switched. The equality guard above keeps an unchanged value from doing any of
                // this.
                Settings.SendUsageData = _hasSendUsageDataEnable = value;

                TriggerPropertyChanged();

                AnalyticsUtilities.SetAnalyticsEnabled(_hasSendUsageDataEnable);
            }
        }

        public bool HasCrashReportingEnabled
        {
            get => _hasCrashReportingEnabled;
            set
            {
                if (_hasCrashReportingEnabled == value)
                {
                    return;
                }

                Settings.CrashReportingEnabled = _hasCrashReportingEnabled = value;

                TriggerPropertyChanged();

                // The event is sent before crash reporting is switched. The switch runs on a
                // background task that is not awaited, so the setter returns before it completes.
                AnalyticsUtilities.SendEnabledEvent(AnalyticsContext, value, "Crash reporting");

                Task.Run(async () => await Crashes.SetEnabledAsync(value));
            }
        }

        public ExtendedObservableCollection<MenuItemViewModel> MenuItems
        {
            // Built on first read; later changes to authentication state are not reflected unless
            // MenuItems is reassigned.
            get => _menuItems ?? (MenuItems = MakeMenuItems());
            set => SetProperty(ref _menuItems, value);
        }

        #endregion

        #region Private Methods

        private ExtendedObservableCollection<MenuItemViewModel> MakeMenuItems()
        {
            var items = new ExtendedObservableCollection<MenuItemViewModel>
            {
                MenuItemViewModel.MakeMenuItem<HomeScreenSettingsView>("Home screen", null)
            };

            if (ServiceUtilities.Authentication.IsEligibleForLocalAuthentication &&
                ServiceUtilities.Authentication.IsAuthenticated)
            {
                // Needs both local-authentication eligibility and an authenticated user. Inserting
                // at index 0 puts Secure login before Home screen whenever it is present.
                items.Insert(0, MenuItemViewModel.MakeMenuItem<SecureLoginSettingsView>("Secure login", null, null, null, null, null, false, true, false));
            }

            return items;
        }
        #endregion
    }
}

/*
 * Lets the user choose between the default and a custom dashboard background, and tracks unsaved
 * edits against the stored value. LoadUserPreferences takes a snapshot of the saved choice in
 * CachedSettings. The UseDefaultBackgroundImage setter records edits in UpdatedSettings, and
 * CheckIfModified compares the two to set HasUnsavedChanges. SaveChangesCommand persists the
 * choice, publishes a UserPreferencesChangedMessage, reloads the snapshot and pops the page.
 * Loading and the modification check are queued to the main thread, so their effects land after
 * the call that triggered them returns.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Messages;
using Xamarin.Forms;
using PRIBEZA.App.Configuration;

namespace PRIBEZA.App.ViewModels.Settings
{
    using Settings = PRIBEZA.App.Configuration.Settings;

    public class HomeScreenSettingsViewModel : BaseViewModel<HomeScreenSettingsViewModel>
    {
        #region Private Fields

        /// <summary>
        /// Values as last loaded from Settings, keyed by property name.
        /// </summary>
        private IDictionary<string, object> CachedSettings { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Edits made since the last load, keyed the same way; only keys that are also present in
        /// CachedSettings can count as changes.
        /// </summary>
        private IDictionary<string, object> UpdatedSettings { get; set; } = new Dictionary<string, object>();

        private bool _useDefaultBackgroundImage;
        private bool _hasUnsavedChanges;
        private ICommand _saveChangesCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// LoadUserPreferences only queues its work, so right after construction
        /// UseDefaultBackgroundImage still reads false until the main thread runs it.
        /// </summary>
        public HomeScreenSettingsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
            LoadUserPreferences();
        }

        #endregion

        #region Public Properties

        public string Custom1BackgroundImage => ResourceUtilities.GetResourceValue<string>("Custom1DashboardBackgroundImage");

        public string DefaultBackgroundImage => ResourceUtilities.GetResourceValue<string>("DefaultDashboardBackgroundImage");

        public bool UseDefaultBackgroundImage
        {
            get => _useDefaultBackgroundImage;
            set => SetProperty(ref _useDefaultBackgroundImage, value,
                (oldValue, newValue) =>
                {
                    UpdatedSettings[nameof(UseDefaultBackgroundImage)] = newValue;
                    CheckIfModified();
                });
        }

        public bool HasUnsavedChanges
        {
            get => _hasUnsavedChanges;
            set => SetProperty(ref _hasUnsavedChanges, value);
        }

        public ICommand SaveChangesCommand
        {
            get => _saveChangesCommand ?? (SaveChangesCommand = new Command(async () => await SaveChanges()));
            private set => SetProperty(ref _saveChangesCommand, value);
        }

        #endregion

        #region Private Methods

        private void CheckIfModified()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var isModified = false;
                    foreach (var arg in UpdatedSettings)
                    {
                        // Example: the cached value is true and the user picks false, so the
                        // values differ and the page has unsaved changes. Switching back to true
                        // makes them equal again, and HasUnsavedChanges returns to false.
                        if (!CachedSettings.ContainsKey(arg.Key) || Equals(CachedSettings[arg.Key], arg.Value))
                        {
                            continue;
                        }

                        isModified = true;
                        break;
                    }

                    HasUnsavedChanges = isModified;
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            });
        }

        private void LoadUserPreferences()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CachedSettings.Clear();
                    UpdatedSettings.Clear();

                    var resourceKey = Settings.DashboardBackgroundImageResourceName;

                    // Any stored key other than the default name, including null, counts as the
                    // custom background.
                    _useDefaultBackgroundImage = resourceKey == "DefaultDashboardBackgroundImage";

                    // The backing fields are written directly so the setter's callback does not
                    // record the loaded value as an edit. Change notifications are then raised by
                    // hand.
                    CachedSettings[nameof(UseDefaultBackgroundImage)] = _useDefaultBackgroundImage;
                    _hasUnsavedChanges = false;

                    TriggerPropertyChanged(nameof(UseDefaultBackgroundImage));
                    TriggerPropertyChanged(nameof(HasUnsavedChanges));
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            });
        }

        private async Task SaveChanges()
        {
            try
            {
                AnalyticsUtilities.SendEvent(AnalyticsContext, EventName.BackgroundSelect,
                    new Dictionary<ParameterName, object> {
                        { ParameterName.Type, (UseDefaultBackgroundImage ? "Road" : "Geometric") }
                    });

                Settings.DashboardBackgroundImageResourceName = UseDefaultBackgroundImage
                    ? "DefaultDashboardBackgroundImage"
                    : "Custom1DashboardBackgroundImage";

                ServiceUtilities.Messenger.Publish(new UserPreferencesChangedMessage(this));
                // Reloading resets the snapshot to the value just saved and clears
                // UpdatedSettings, so HasUnsavedChanges drops back to false.
                LoadUserPreferences();
                await AppNavigation.PopCurrentPage();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion
    }
}

using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PRIBEZA.App.ViewModels
{
    /// <summary>
    /// Base of every view model. It raises property changes, holds the validation rules of its
    /// ValidatableObject fields (FluentValidation rules declared with RuleFor), and carries the
    /// busy, first-load and stale-data flags that pages and AppNavigation read.
    /// </summary>
    public abstract class BaseViewModel<T> : AbstractValidator<T>, INotifyPropertyChanged, IDataInitialisation
    {
        #region Fields

        private bool _isBusy;
        private bool _dataStale = true;

        #endregion Fields

        #region Constructors

        protected BaseViewModel() : this(null, null)
        {
        }

        protected BaseViewModel(Func<AnalyticsContext> analyticsContext) : this(analyticsContext, null)
        {
        }

        /// <summary>
        /// The analytics context is a factory, read each time an event is sent. The announcer reads
        /// field errors aloud when a screen reader is on.
        /// </summary>
        protected BaseViewModel(Func<AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors)
        {
            AnalyticsContext = analyticsContext;
            AnnounceAccessibilityErrors = announceAccessibilityErrors;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Raised for every property change, including "{Name}.Value" when a ValidatableObject
        /// field changes its value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds the analytics context of the page that owns this view model.
        /// </summary>
        public Func<AnalyticsContext> AnalyticsContext { get; }

        /// <summary>
        /// Reads the given error text aloud, followed by the field errors of the page.
        /// </summary>
        public Func<string, Task> AnnounceAccessibilityErrors { get; }

        /// <summary>
        /// True while data is being loaded or a command is running.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// True until the page has appeared once.
        /// </summary>
        public bool IsFirstLoad { get; private set; } = true;

        /// <summary>
        /// True while the data is missing or out of date. It starts true, so the first navigation
        /// to the page loads its data.
        /// </summary>
        public bool DataStale
        {
            get => _dataStale;
            set => SetProperty(ref _dataStale, value);
        }

        /// <summary>
        /// True when the page shows its own loading indicator, so navigation need not show the
        /// loading overlay while stale data reloads.
        /// </summary>
        public virtual bool WillDisplayLoadingOverlay => false;

        /// <summary>
        /// Conditions handed to the help screen to choose which help items apply.
        /// </summary>
        public virtual List<string> HelpScreenConditions { get; set; }

        #endregion Properties

        #region Data Initialisation

        /// <summary>
        /// Loads the view model's data. With nothing to load, the data is marked current.
        /// </summary>
        public virtual bool InitialiseData()
        {
            DataStale = false;
            return true;
        }

        /// <summary>
        /// Loads the view model's data and hides the loading overlay that navigation showed while
        /// it ran.
        /// </summary>
        public virtual async Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            try
            {
                return InitialiseData();
            }
            finally
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
            }
        }

        /// <summary>
        /// Loads stale data from the services: offline, the offline message is shown (the data
        /// stays stale when there is a retry); a failure shows its error message.
        /// </summary>
        protected async Task<bool> LoadServiceDataAsync(Func<Task> load, ICommand retryCommand, DataInitialisationOptions options)
        {
            if (IsBusy)
            {
                return false;
            }

            try
            {
                IsBusy = true;

                if (!DataStale)
                {
                    return true;
                }

                if (!options.SkipNetworkChecks() && !HttpUtilities.IsConnected())
                {
                    DataStale = retryCommand != null;
                    await ServiceUtilities.Dialog.HideProgressOverlay();
                    await Managers.ErrorMessageManager.DisplayOfflineMessage(retryCommand, options);
                    return false;
                }

                DataStale = false;
                await load();
                await ServiceUtilities.Dialog.HideProgressOverlay();
                return true;
            }
            catch (Exception ex)
            {
                await ServiceUtilities.Dialog.HideProgressOverlay();
                await Managers.ErrorMessageManager.DisplayErrorMessage(ex, options);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Called each time the page appears. A page coming back into view with stale data reloads
        /// it; the first appearance follows the load that navigation already ran.
        /// </summary>
        public virtual void OnAppearing()
        {
            if (!IsFirstLoad && DataStale)
            {
                ReloadStaleData();
            }

            IsFirstLoad = false;
        }

        private async void ReloadStaleData()
        {
            try
            {
                await InitialiseDataAsync();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        #endregion Data Initialisation

        #region Validation

        /// <summary>
        /// Validates every ValidatableObject property. When any is invalid, the errors are
        /// announced after the given text and false is returned.
        /// </summary>
        public async Task<bool> ValidateAllValidatableObjects(string errorPrefixText)
        {
            var isValid = true;

            foreach (var property in GetType().GetRuntimeProperties())
            {
                if (property.GetIndexParameters().Length == 0
                    && property.PropertyType.IsGenericType
                    && property.PropertyType.GetGenericTypeDefinition() == typeof(ValidatableObject<,>)
                    && property.GetValue(this) is object validatableObject)
                {
                    isValid &= (bool)property.PropertyType.GetMethod("Validate").Invoke(validatableObject, null);
                }
            }

            if (!isValid && AnnounceAccessibilityErrors != null)
            {
                await AnnounceAccessibilityErrors(errorPrefixText);
            }

            return isValid;
        }

        /// <summary>
        /// Runs the rules declared for one property and returns their error messages.
        /// </summary>
        internal List<string> ValidateProperty(string propertyName)
        {
            var result = this.Validate((T)(object)this, options => options.IncludeProperties(propertyName));
            return result.Errors.Select(error => error.ErrorMessage).ToList();
        }

        #endregion Validation

        #region Property Changed

        /// <summary>
        /// Raises PropertyChanged for the given property, by default the calling one.
        /// </summary>
        public void TriggerPropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every change passes through here; overrides react to changes of their own fields and
        /// call the base to raise the event.
        /// </summary>
        protected virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged when it differs from the current one.
        /// </summary>
        protected bool SetProperty<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, null, propertyName);
        }

        /// <summary>
        /// Stores the value, raises PropertyChanged and then calls onChanged with the old and new
        /// values, when the value differs from the current one.
        /// </summary>
        protected bool SetProperty<TValue>(ref TValue field, TValue value, Action<TValue, TValue> onChanged, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
            {
                return false;
            }

            var oldValue = field;
            field = value;
            TriggerPropertyChanged(propertyName);
            onChanged?.Invoke(oldValue, value);
            return true;
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged under the given name when it differs from
        /// the current one.
        /// </summary>
        protected bool SetProperty<TValue>(string propertyName, ref TValue field, TValue value)
        {
            return SetProperty(ref field, value, null, propertyName);
        }

        #endregion Property Changed
    }
}

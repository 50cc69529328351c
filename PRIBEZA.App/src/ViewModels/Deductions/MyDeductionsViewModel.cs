/*
 * Backs a deductions home screen: it loads per-financial-year summaries of expenses, income and
 * trips for the employee, general and sole trader client types, and exposes them as bindable
 * properties. InitialiseData drives each load: it makes sure the manager singletons exist,
 * refreshes reminders, reads the client types and then fills the summary fields, whose setters
 * raise change notifications for the computed properties that depend on them. The selected
 * financial year is kept in Configuration.Settings, and changing it through FinancialYear or
 * FinancialYearFilter starts another load. Commands push the summary, options, backup and
 * reminders pages. DisplayWarningMessages and OnboardingRequired show one-time dialogs and
 * onboarding screens, each gated by a stored settings flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Managers.Reminders;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Reminders;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.Expense;
using PRIBEZA.App.Views.Deductions.Income;
using PRIBEZA.App.Views.Deductions.OnBoarding;
using PRIBEZA.App.Views.Deductions.Options;
using PRIBEZA.App.Views.Deductions.Personalisation;
using PRIBEZA.App.Views.Deductions.Reminders;
using PRIBEZA.App.Views.Deductions.Trip;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions
{
    /// <summary>
    /// IsBusy, DataStale and TriggerPropertyChanged come from the base view model; every notifying
    /// setter here depends on TriggerPropertyChanged to refresh bindings.
    /// </summary>
    public class MyDeductionsViewModel : BaseViewModel<MyDeductionsViewModel>
    {
        /// <summary>
        /// These two values are matched against the Value field of the grouped rows returned by the
        /// managers; rows carrying any other value are ignored by the summary code.
        /// </summary>
        private const string IncompleteRecordIdentifier = "Incomplete";
        private const string CompletedRecordIdentifier = "Complete";

        /// <summary>
        /// UpdateSoleTraderSummaryFields attaches this to the latest incomplete trip, so it must be
        /// assigned before InitialiseData runs; adding a null delegate with += changes nothing.
        /// </summary>
        public Action DataChangedCompletionHandler { get; set; }

        private TripModel _latestIncompleteTrip;

        /// <summary>
        /// The setter has no equality check, so each reload notifies HasIncompleteTrip and
        /// AddTripImagePath, both of which are computed from this value.
        /// </summary>
        public TripModel LatestIncompleteTrip
        {
            get => _latestIncompleteTrip;
            set
            {
                _latestIncompleteTrip = value; 
                TriggerPropertyChanged(nameof(LatestIncompleteTrip));
                TriggerPropertyChanged(nameof(HasIncompleteTrip));
                TriggerPropertyChanged(nameof(AddTripImagePath));
            }
        }

        public MyDeductionsViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext, null)
        {
            
        }

        private bool _uploadedRecordsAlertVisible;

        /// <summary>
        /// A trip that is still being recorded counts as incomplete, so the flag is true while
        /// location updates arrive even if no incomplete trip is stored. Nothing here watches that
        /// service flag, so the binding only refreshes when this property is raised, as the
        /// LatestIncompleteTrip and FinancialYear setters do.
        /// </summary>
        public bool HasIncompleteTrip
        {
            get
            {
                if (ServiceUtilities.Location.IsReceivingLocationUpdates)
                {
                    return true;
                }

                return LatestIncompleteTrip != null;
            }
        }


        /// <summary>
        /// A plain auto-property that raises no notification, so bindings only see the value they
        /// read after UpdateSummaryFields has set it.
        /// </summary>
        public int NumberOfVehicles { get; set; }

        private bool _isEmployee;

        /// <summary>
        /// Each dependent computed property is raised here because none of them notifies on its
        /// own; AddNewLabel is included because it reads IsSoleTraderOrEmployee.
        /// </summary>
        public bool IsEmployee
        {
            get => _isEmployee;
            set
            {
                if (_isEmployee != value)
                {
                    _isEmployee = value;
                    TriggerPropertyChanged(nameof(IsEmployee));
                    TriggerPropertyChanged(nameof(IsSoleTraderOrEmployee));
                    TriggerPropertyChanged(nameof(IsEmployeeGeneralSummaryVisible));
                    TriggerPropertyChanged(nameof(EmployeeGeneralSummaryLabel));
                    TriggerPropertyChanged(nameof(IsEmployeeTravelledVisible));
                    TriggerPropertyChanged(nameof(AddNewLabel));
                }
            }
        }

        private bool _isGeneral;

        /// <summary>
        /// General status affects only the employee/general summary block, so only that block's
        /// visibility and label are raised.
        /// </summary>
        public bool IsGeneral
        {
            get => _isGeneral;
            set
            {
                if (_isGeneral != value)
                {
                    _isGeneral = value;
                    TriggerPropertyChanged(nameof(IsGeneral));
                    TriggerPropertyChanged(nameof(IsEmployeeGeneralSummaryVisible));
                    TriggerPropertyChanged(nameof(EmployeeGeneralSummaryLabel));
                }
            }
        }

        /// <summary>
        /// The block stays visible for a client type that is no longer active as long as records
        /// still exist for it in the selected year.
        /// </summary>
        public bool IsEmployeeGeneralSummaryVisible => IsEmployee || IsGeneral || HasEmployeeData || HasGeneralData;

        public bool IsEmployeeTravelledVisible => IsEmployee || HasEmployeeData;

        private int _NumberOfIncompletedExpense;

        /// <summary>
        /// Holds the combined count of incomplete employee and general expenses computed in
        /// UpdateEmployeeGeneralSummaryFields.
        /// </summary>
        public int NumberOfIncompleteEmployeeGeneralExpense
        {
            get => _NumberOfIncompletedExpense;
            set
            {
                if (_NumberOfIncompletedExpense != value)
                {
                    _NumberOfIncompletedExpense = value;
                    TriggerPropertyChanged(nameof(NumberOfIncompleteEmployeeGeneralExpense));
                }
            }
        }

        private int _NumberOfIncompleteEmployeeTrips;

        public int NumberOfIncompleteEmployeeTrips
        {
            get => _NumberOfIncompleteEmployeeTrips;
            set
            {
                if (_NumberOfIncompleteEmployeeTrips != value)
                {
                    _NumberOfIncompleteEmployeeTrips = value;
                    TriggerPropertyChanged(nameof(NumberOfIncompleteEmployeeTrips));
                }
            }
        }

        public string ExpensesSummaryDescription => "Expenses";

        public string EmployeeTripSummaryDescription => "Travelled";

        private bool _hasEmployeeData;

        /// <summary>
        /// Set only after UpdateEmployeeGeneralSummaryFields has queried the selected year; true
        /// when any employee expense or trip row exists, complete or not.
        /// </summary>
        public bool HasEmployeeData
        {
            get => _hasEmployeeData;
            set
            {
                if (_hasEmployeeData != value)
                {
                    _hasEmployeeData = value;
                    // https://github.com/xamarin/Xamarin.Forms/issues/2923
                    // These should all be handled by the same thing, but for some 
                    // reason the binding does not update. See above issue.
                    TriggerPropertyChanged(nameof(IsEmployeeGeneralSummaryVisible));
                    TriggerPropertyChanged(nameof(EmployeeGeneralSummaryLabel));
                    TriggerPropertyChanged(nameof(IsEmployeeTravelledVisible));
                }
            }
        }

        private bool _hasGeneralData;

        public bool HasGeneralData
        {
            get => _hasGeneralData;
            set
            {
                if (_hasGeneralData != value)
                {
                    _hasGeneralData = value;
                    // https://github.com/xamarin/Xamarin.Forms/issues/2923
                    // These should all be handled by the same thing, but for some 
                    // reason the binding does not update. See above issue.
                    TriggerPropertyChanged(nameof(IsEmployeeGeneralSummaryVisible));
                    TriggerPropertyChanged(nameof(EmployeeGeneralSummaryLabel));
                }
            }
        }

        /// <summary>
        /// An active client type or existing data selects each part of the label. For example,
        /// IsEmployee false with HasEmployeeData true and IsGeneral true gives the combined label.
        /// When neither applies, the empty string matches IsEmployeeGeneralSummaryVisible being
        /// false.
        /// </summary>
        public string EmployeeGeneralSummaryLabel
        {
            get
            {
                if ((IsEmployee || HasEmployeeData) && (IsGeneral || HasGeneralData))
                {
                    return "Employee and general records summary";
                }
                if (IsEmployee || HasEmployeeData)
                {
                    return "Employee records summary";
                }
                if (IsGeneral || HasGeneralData)
                {
                    return "General records summary";
                }
                return string.Empty;
            }
        }

        private string _employeeGeneralExpenseSummary;

        public string EmployeeGeneralExpenseSummary
        {
            get => _employeeGeneralExpenseSummary;
            set
            {
                if (_employeeGeneralExpenseSummary != value)
                {
                    _employeeGeneralExpenseSummary = value;
                    TriggerPropertyChanged(nameof(EmployeeGeneralExpenseSummary));
                }
            }
        }

        private string _EmployeeTripSummary;

        public string EmployeeTripSummary
        {
            get => _EmployeeTripSummary;
            set
            {
                if (_EmployeeTripSummary != value)
                {
                    _EmployeeTripSummary = value;
                    TriggerPropertyChanged(nameof(EmployeeTripSummary));
                }
            }
        }

        public bool IsSoleTraderOrEmployee => IsSoleTrader || IsEmployee;

        private bool _isSoleTrader;

        /// <summary>
        /// ActionButtonInnerPadding and AddNewLabel both read this flag, so they are raised along
        /// with the visibility properties.
        /// </summary>
        public bool IsSoleTrader
        {
            get => _isSoleTrader;
            set
            {
                if (_isSoleTrader != value)
                {
                    _isSoleTrader = value;
                    TriggerPropertyChanged(nameof(IsSoleTrader));
                    TriggerPropertyChanged(nameof(IsSoleTraderOrEmployee));
                    TriggerPropertyChanged(nameof(IsSoleTraderSummaryVisible));
                    TriggerPropertyChanged(nameof(ActionButtonInnerPadding));
                    TriggerPropertyChanged(nameof(AddNewLabel));
                }
            }
        }

        private bool _hasSoleTraderData;

        /// <summary>
        /// Like HasEmployeeData, this is true when any sole trader expense, trip or income row
        /// exists for the selected year, including incomplete ones.
        /// </summary>
        public bool HasSoleTraderData
        {
            get => _hasSoleTraderData;
            set
            {
                if (_hasSoleTraderData != value)
                {
                    _hasSoleTraderData = value;
                    TriggerPropertyChanged(nameof(IsSoleTraderSummaryVisible));
                }
            }
        }

        public bool IsSoleTraderSummaryVisible => IsSoleTrader || HasSoleTraderData;

        public string SoleTraderExpensesSummaryDescription => "Expenses";

        public string IncomeSummaryDescription => "Income";

        public string SoleTraderTripSummaryDescription => "Travelled";

        private int _soleTraderNumberOfIncompletedExpense;

        /// <summary>
        /// Unlike most setters here there is no equality check, so each reload raises the
        /// notification even when the count has not changed.
        /// </summary>
        public int NumberOfIncompleteSoleTraderExpense
        {
            get => _soleTraderNumberOfIncompletedExpense;
            set
            {
                _soleTraderNumberOfIncompletedExpense = value;
                TriggerPropertyChanged(nameof(NumberOfIncompleteSoleTraderExpense));
            }
        }

        private string _companyText;

        /// <summary>
        /// Only UpdateBusinessName writes this, hence the private setter.
        /// </summary>
        public string CompanyText
        {
            get => _companyText;
            
            private set
            {
                _companyText = value;
                TriggerPropertyChanged(nameof(CompanyText));
            }
        }

        private int _NumberOfIncompletedIncome;

        public int NumberOfIncompleteIncome
        {
            get => _NumberOfIncompletedIncome;
            set
            {
                _NumberOfIncompletedIncome = value;
                TriggerPropertyChanged(nameof(NumberOfIncompleteIncome));
            }
        }

        private int _NumberOfIncompleteSoleTraderTrips;

        public int NumberOfIncompleteSoleTraderTrips
        {
            get => _NumberOfIncompleteSoleTraderTrips;
            set
            {
                if (_NumberOfIncompleteSoleTraderTrips != value)
                {
                    _NumberOfIncompleteSoleTraderTrips = value;
                    TriggerPropertyChanged(nameof(NumberOfIncompleteSoleTraderTrips));
                }
            }
        }

        private decimal _soleTraderIncome;

        /// <summary>
        /// Bindings use the formatted IncomeSummary, so only that property is raised, not
        /// SoleTraderIncome itself.
        /// </summary>
        public decimal SoleTraderIncome
        {
            get => _soleTraderIncome;
            set
            {
                if (_soleTraderIncome != value)
                {
                    _soleTraderIncome = value;
                    TriggerPropertyChanged(nameof(IncomeSummary));
                }
            } 
        }

        public string IncomeSummary => SoleTraderIncome.FormatCurrency();

        private decimal _soleTraderExpense;

        public decimal SoleTraderExpense
        {
            get => _soleTraderExpense;
            set
            {
                if (_soleTraderExpense != value)
                {
                    _soleTraderExpense = value; 
                    TriggerPropertyChanged(nameof(SoleTraderExpenseSummary));
                }
            }
        }

        public string SoleTraderExpenseSummary => SoleTraderExpense.FormatCurrency();

        private string _SoleTraderTripSummary;

        public string SoleTraderTripSummary
        {
            get => _SoleTraderTripSummary;
            set
            {
                if (_SoleTraderTripSummary != value)
                {
                    _SoleTraderTripSummary = value;
                    TriggerPropertyChanged(nameof(SoleTraderTripSummary));
                }
            }
        }

        /// <summary>
        /// A stored 0 means no year has been chosen, and the current financial year is used instead
        /// without being saved.
        /// </summary>
        public int FinancialYear
        {
            get
            {
                var year = Configuration.Settings.SelectedFinancialYear;

                if (year == 0)
                {
                    year = DateUtilities.DateTime.Now.FinancialYear();
                }
                return year;
            }
            set
            {
                // The comparison uses the raw stored value, so choosing the current year while 0
                // is stored still saves it and reloads.
                if (Configuration.Settings.SelectedFinancialYear == value)
                {
                    return;
                }

                Configuration.Settings.SelectedFinancialYear = value;
                // InitialiseData loads nothing unless the base's DataStale flag is true, so this
                // reload depends on that flag.
                InitialiseData();
                //this is required so it updates homscreen too (checks for complete and incomplete trip when updating fy)
                TriggerPropertyChanged(nameof(HasIncompleteTrip));
            }
        }

        /// <summary>
        /// The getter shows the selected year as short text. The setter reads the first four
        /// characters as a year and adds one, so a value beginning "2023" sets FinancialYear to
        /// 2024. Values of four characters or fewer, or whose first four characters are not a
        /// number, are ignored.
        /// </summary>
        public string FinancialYearFilter
        { 
            get => GetFinancialYearText(FinancialYear);
            set
            {
                if (value.Length > 4)
                {
                    var year = value.Substring(0, 4);

                    if (int.TryParse(year, out var financialYear))
                    {
                        FinancialYear = financialYear + 1;
                    }
                }
            }
        }

        /// <summary>
        /// The last year offered is the later of the current financial year and the latest year
        /// found in the expense, income and trip records. For example, with a current year of 2024
        /// and a trip recorded in 2025, the list runs from the FY2016 value up to 2025 inclusive,
        /// so future-dated records can still be selected.
        /// </summary>
        public List<string> FinancialYearItems
        {
            get
            {
                var currentFinancialYear = DateUtilities.DateTime.Now.FinancialYear();
                var lastFinancialYear = GeneralExpenseManager.Instance.GetLastFinancialYear();

                if (lastFinancialYear > currentFinancialYear)
                {
                    currentFinancialYear = lastFinancialYear;
                }

                var lastIncomeFinancialYear = GeneralIncomeManager.Instance.GetLastFinancialYear();
                if (lastIncomeFinancialYear > currentFinancialYear)
                {
                    currentFinancialYear = lastIncomeFinancialYear;
                }

                var lastTripFinancialYear = TripManager.Instance.GetLastFinancialYear();
                if (lastTripFinancialYear > currentFinancialYear)
                {
                    currentFinancialYear = lastTripFinancialYear;
                }

                var list = new List<string>();


                for (int year = Common.FinancialYear.FY2016.ToInteger(); year <= currentFinancialYear; year++)
                {
                    list.Add(GetFinancialYearText(year));
                }

                // Reading this list has a side effect. If the selected year falls outside the
                // range, it is reset to the current financial year through the setters, which
                // saves the year and starts a reload.
                if (!list.Contains(FinancialYearFilter))
                {
                    FinancialYearFilter = GetFinancialYearText(DateUtilities.DateTime.Now.FinancialYear());
                }

                return list;
            }
        }

        /// <summary>
        /// A new Command is created on each read. The id is matched against enum member names, and
        /// any id not matched explicitly, ViewExpenses included, opens the employee expense
        /// summary. Navigation failures are logged and not rethrown.
        /// </summary>
        public ICommand NavigateSummaryCommand => new Command<string>(async (id) =>
        {
            try
            {
                ContentPage page;

                if (id == NavigateToScreenType.ViewTrips.ToString())
                {
                    page = new TripSummaryView(ClientType.Employee);
                }
                else if (id == NavigateToScreenType.ViewSoleTraderTrips.ToString())
                {
                    page = new TripSummaryView(ClientType.SoleTrader);
                }
                else if (id == NavigateToScreenType.ViewIncome.ToString())
                {
                    page = new GeneralIncomeSummaryView();
                }
                else if (id == NavigateToScreenType.ViewSoleTraderExpenses.ToString())
                {
                    page = new GeneralExpenseSummaryView(ClientType.SoleTrader);
                }
                else
                {
                    page = new GeneralExpenseSummaryView(ClientType.Employee);
                }

                await AppNavigation.PushPage(page);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        });

        public ICommand SettingsCommand => new Command(async () =>
        {
            await NavigateToSettings();
        });

        public ICommand BackupCommand => new Command(async () =>
        {
            await NavigateToBackup();
        });

        /// <summary>
        /// The command parameter is ignored; this always opens the reminders page.
        /// </summary>
        public ICommand NavigateToRemindersCommand => new Command(async (args) =>
        {
            await AppNavigation.PushPage(new RemindersView());
        });

        /// <summary>
        /// The two-value Thickness gives 5 on the left and right and 15 on the top and bottom; for
        /// non-sole-traders the bottom padding drops to 0.
        /// </summary>
        public Thickness ActionButtonInnerPadding => IsSoleTrader ? new Thickness(5, 15) : new Thickness(5, 15, 5, 0);

        /// <summary>
        /// IsSoleTraderOrEmployee already includes IsSoleTrader, so this reads "Add new" whenever
        /// the user is a sole trader or an employee.
        /// </summary>
        public string AddNewLabel => (IsSoleTraderOrEmployee || IsSoleTrader) ? "Add new" : "Add expense";

        public string AddTripImagePath => HasIncompleteTrip ? "deduct_review_trip.png" : "deduct_vehicle.png";
        
        /// <summary>
        /// Backed by _uploadedRecordsAlertVisible; it is true when an upload record exists for the
        /// selected year and notifies on every assignment.
        /// </summary>
        public bool HasUploadedForFY {
            get => _uploadedRecordsAlertVisible;
            set
            {
                _uploadedRecordsAlertVisible = value;
                TriggerPropertyChanged(nameof(HasUploadedForFY));
            }
        }

        private int _reminderCount;
        
        /// <summary>
        /// HasReminders is raised here because it is computed from this count.
        /// </summary>
        public int ReminderCount
        {
	        get => _reminderCount; 
	        set
	        {
		        if (_reminderCount == value)
		        {
			        return;
		        }
		        _reminderCount = value;
		        TriggerPropertyChanged(nameof(ReminderCount));
		        TriggerPropertyChanged(nameof(HasReminders));
	        }
        }

        public bool HasReminders => ReminderCount > 0;

        /// <summary>
        /// NavigateSummaryCommand compares its string parameter against ToString() of these
        /// members, so renaming a member changes which ids the command accepts.
        /// </summary>
        public enum NavigateToScreenType
        {
            NoNavigation,
            AddExpense,
            AddTrip,
            AddIncompleteTrip,
            CaptureReceipt,
            ViewExpenses,
            ViewSoleTraderExpenses,
            ViewTrips,
            ViewSoleTraderTrips,
            ViewIncome,
            AddIncomeExpense
        }

        /// <summary>
        /// Returns false when nothing was loaded, either because the data is not stale or because a
        /// load is already running. It returns true once a load was attempted, even if an exception
        /// was logged part way through and some fields kept their old values.
        /// </summary>
        public override bool InitialiseData()
        {
            if (!DataStale)
            {
                return false;
            }
            try
            {
                // The check sits inside the try, so the finally block clears IsBusy on this early
                // return as well.
                if (IsBusy)
                {
                    return false;
                }

                IsBusy = true;
                // Raised first so the year picker shows the stored selection before the summaries
                // are filled.
                TriggerPropertyChanged(nameof(FinancialYearFilter));
                
                SetupDatabaseConnections();

                //load reminders
                ReminderManager.CreateLogbookReminders();
                ReminderCount = ReminderManager.CountActiveMyDeductionsReminders();

                // Both updates read the same client type rows, so they are fetched once and passed
                // to each.
                var clientInfo = ClientTypeManager.Instance.GetClientTypes();

                UpdateSummaryFields(clientInfo);
                UpdateBusinessName(clientInfo);

                return true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each flag is cleared before its dialog is awaited, so a message is shown at most once
        /// even if the dialog fails or the app closes while it is open. The dialogs appear one
        /// after another in this order. An exception skips the remaining messages and returns
        /// false.
        /// </summary>
        public async Task<bool> DisplayWarningMessages()
        {
            try
            {
                if (Configuration.Settings.DisplayNonDeductibleExpensesMessage)
                {
                    Configuration.Settings.DisplayNonDeductibleExpensesMessage = false;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0095.GetMessage());
                }

                if (Configuration.Settings.DisplayIncompleteManagingTaxAffairsMessage)
                {
                    Configuration.Settings.DisplayIncompleteManagingTaxAffairsMessage = false;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0083.GetMessage());
                }

                if (Configuration.Settings.DisplayDeductionSubType15UpgradeMessage)
                {
                    Configuration.Settings.DisplayDeductionSubType15UpgradeMessage = false;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0009.GetMessage());
                }

                if (Configuration.Settings.DisplayWorkRelatedUniformUpgradeMessage)
                {
                    Configuration.Settings.DisplayWorkRelatedUniformUpgradeMessage = false;
                    await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0016.GetMessage());
                }

                // The cost-limit warning is marked as shown only when invalid claim amounts are
                // found, so the check runs again on every call until that happens.
                if (!Configuration.Settings.CostFieldLimitWarningHasBeenShown)
                {
                    if (GeneralExpenseManager.Instance.HasInvalidClaimAmountRecords())
                    {
                        Configuration.Settings.CostFieldLimitWarningHasBeenShown = true;
                        await ServiceUtilities.Dialog.ShowMessageDialog(MessageResources.MSG0018.GetMessage());
                    }
                }

                if (!Configuration.Settings.RestorePromptHasBeenShown)
                {
                    Configuration.Settings.RestorePromptHasBeenShown = true;

                    // The prompt is marked as shown before it is awaited. If the restore
                    // completes, DataStale is forced so that InitialiseData reloads the restored
                    // data rather than returning early.
                    var restoreCompletion = await CloudBackupManager.PromptToRestore();

                    if (restoreCompletion)
                    {
                        DataStale = true;
                        InitialiseData();
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Shared by FinancialYearFilter and FinancialYearItems, so list entries and the selected
        /// text always use the same format and Contains can match them.
        /// </summary>
        public static string GetFinancialYearText(int financialYear) =>
            financialYear.ToFinancialYearText(FinancialYearFormat.Short);

        private async Task NavigateToSettings()
        {
            try
            {
                await AppNavigation.PushPage(new OptionsView());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        private async Task NavigateToBackup()
        {
            try
            {
                await AppNavigation.PushPage(new BackupView());
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// The IsNullOrDefault results are discarded; each call is there to touch the manager's
        /// Instance or repository before the summaries use it. A failure is logged and loading
        /// continues.
        /// </summary>
        private void SetupDatabaseConnections()
        {
            try
            {
                ClientTypeManager.Instance.IsNullOrDefault();
                FinancialYearOdometerReadingManager.Instance.IsNullOrDefault();
                GeneralExpenseManager.Instance.IsNullOrDefault();
                TripManager.Instance.IsNullOrDefault();
                DeductionsUploadRecordManager.Instance.IsNullOrDefault();
                VehicleLogbookManager.Instance.IsNullOrDefault();
                VehicleManager.Instance.IsNullOrDefault();
                ReminderManager.ReminderRepository.IsNullOrDefault();
                SaveReportManager.Instance.IsNullOrDefault();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// The rows with PK 1, 2 and 3 must be present, because IsActive is read without a null
        /// check. A missing row throws, and the exception is logged by InitialiseData's catch,
        /// leaving the remaining summary fields unchanged. The client type flags are set before the
        /// summary methods run, so the dependent labels are raised with the new status.
        /// </summary>
        private void UpdateSummaryFields(IEnumerable<ClientTypeModel> clientInfo)
        {
            using (new PerfTimerLogger(nameof(UpdateSummaryFields)))
            {
                NumberOfVehicles = VehicleManager.Instance.GetAllVehiclesCount();
                // This reads FinancialYear, so a stored 0 resolves to the current financial year.
                var financialYear = FinancialYear;

                HasUploadedForFY = DeductionsUploadRecordManager.Instance.RetrieveUploadRecordForFinancialYear(financialYear) is not null;
                IsSoleTrader = clientInfo.FirstOrDefault(m => m.PK == 2).IsActive;
                IsEmployee = clientInfo.FirstOrDefault(m => m.PK == 1).IsActive;
                IsGeneral = clientInfo.FirstOrDefault(m => m.PK == 3).IsActive;

                UpdateEmployeeGeneralSummaryFields(financialYear);
                UpdateSoleTraderSummaryFields(financialYear);
            }
        }

        /// <summary>
        /// The null-conditional read means a missing PK 2 row, or a blank name, produces "Business
        /// records summary".
        /// </summary>
        private void UpdateBusinessName(IEnumerable<ClientTypeModel> clientInfo)
        {
            var companyName = clientInfo.FirstOrDefault(m => m.PK == 2)?.Name;
            if (string.IsNullOrWhiteSpace(companyName))
            {
                companyName = "Business";
            }

            CompanyText = $"{companyName} records summary";
        }

        /// <summary>
        /// The managers return rows grouped by completion. For expenses, Value2 of the complete row
        /// is the total and Value4 of the incomplete row is the count; for trips, Value2 is the
        /// distance and Value3 the count. FirstOrDefault yields 0 when a row is missing. For
        /// example, complete totals of 120.50 for employee and 30 for general give 150.50, and
        /// incomplete counts of 2 and 1 give 3.
        /// </summary>
        private void UpdateEmployeeGeneralSummaryFields(int financialYear)
        {
            var expenses = GeneralExpenseManager.Instance.GetClaimAmountsByCompleteAndPrivate(financialYear, new List<ClientType> { ClientType.Employee });
            var generalExpenses = GeneralExpenseManager.Instance.GetClaimAmountsByCompleteAndPrivate(financialYear, new List<ClientType> { ClientType.General });
            var trips = TripManager.Instance.GetDistancesByCompleteAndPrivate(financialYear, Values.Deductions.EmployeeTripTypes);

            var expensesCompleted = expenses.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault();
            var generalExpensesCompleted = generalExpenses.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault();

            var expensesIncomplete = expenses.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value4).FirstOrDefault();
            var generalExpensesIncomplete = generalExpenses.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value4).FirstOrDefault();

            EmployeeGeneralExpenseSummary = (expensesCompleted + generalExpensesCompleted).FormatCurrency();
            EmployeeTripSummary = trips.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault().FormatDistance();
            NumberOfIncompleteEmployeeGeneralExpense = expensesIncomplete + generalExpensesIncomplete;
            NumberOfIncompleteEmployeeTrips = trips.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value3).FirstOrDefault();

            // Any row sets these flags, so a year that has only incomplete records still shows the
            // summary block.
            HasEmployeeData = expenses.Any() || trips.Any();
            HasGeneralData = generalExpenses.Any();
        }

        /// <summary>
        /// Uses the same row layout as the employee summary; for income, Value2 of the complete row
        /// is the total and Value3 of the incomplete row is the count.
        /// </summary>
        private void UpdateSoleTraderSummaryFields(int financialYear)
        {
            var expenses = GeneralExpenseManager.Instance.GetClaimAmountsByCompleteAndPrivate(financialYear, new List<ClientType> { ClientType.SoleTrader });
            var income = GeneralIncomeManager.Instance.GetIncomeAmountsByIncompleteAndComplete(financialYear);
            var trips = TripManager.Instance.GetDistancesByCompleteAndPrivate(financialYear, Values.Deductions.SoleTraderTripTypes);

            NumberOfIncompleteSoleTraderExpense = expenses.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value4).FirstOrDefault();
            NumberOfIncompleteIncome = income.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value3).FirstOrDefault();
            NumberOfIncompleteSoleTraderTrips = trips.Where(x => x.Value == IncompleteRecordIdentifier).Select(x => x.Value3).FirstOrDefault();

            SoleTraderExpense = expenses.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault();
            SoleTraderIncome = income.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault();
            SoleTraderTripSummary = trips.Where(x => x.Value == CompletedRecordIdentifier).Select(x => x.Value2).FirstOrDefault().FormatDistance();

            HasSoleTraderData = expenses.Any() || trips.Any() || income.Any();
            
            using (new PerfTimerLogger("GetLatestIncompleteTrip"))
            {
                // GetLatestIncompleteTrip takes no year, unlike the queries above. Each reload
                // assigns a newly fetched trip, and the current DataChangedCompletionHandler is
                // attached to that object.
                LatestIncompleteTrip = TripManager.Instance.GetLatestIncompleteTrip();
                if (LatestIncompleteTrip != null)
                {
                    LatestIncompleteTrip.DataChangedCompletionHandler += DataChangedCompletionHandler;
                }
            }
        }

        /// <summary>
        /// Returns true when it has pushed an onboarding or personalisation page and false
        /// otherwise, including after a logged exception. shouldDismissMoreMenu selects the push
        /// method that also dismisses a modal.
        /// </summary>
        public async Task<bool> OnboardingRequired(Stopwatch analyticsScreenTimer, bool shouldDismissMoreMenu)
        {
            try
            {
                int remoteConfigLatestYearOnboarding = RemoteConfigurationManager.GetFinancialYear(RemoteConfigurationParameter.MyDeductionsUploadLatestYear);
                // Screens with no financial year, or with one no later than the remote latest year
                // plus one, are eligible; with a remote year of 2024, screens tagged 2025 or
                // earlier qualify. The highest eligible enum value is taken, and if none qualifies
                // Max throws and the catch returns false.
                var latestOnboardingScreen = 
                    Extensions.EnumExtensions.GetListOfEnumMembers<OnboardingScreens>()
                        .Where(x => x.GetFinancialYear() is null || (int?)x.GetFinancialYear() <= remoteConfigLatestYearOnboarding + 1)
                        .Max();

                var lastDisplayedOnboardingScreen = Configuration.Settings.LastDisplayedOnboardingScreen;

                // The new screen is saved before any page is shown, so an interrupted onboarding
                // is not offered again for the same screen.
                if (lastDisplayedOnboardingScreen is null || lastDisplayedOnboardingScreen < latestOnboardingScreen)
                {
                    //Mark onboarding as displayed:
                    Configuration.Settings.LastDisplayedOnboardingScreen = latestOnboardingScreen;

                    bool displayOnboardingWelcome = lastDisplayedOnboardingScreen is null;

                    var expenseCount = GeneralExpenseManager.Instance.CountExpenses();
                    var tripCount = TripManager.Instance.CountTrips();
                    int incomeCount = GeneralIncomeManager.Instance.CountIncome(completionInclusion: CompletionInclusion.All);
                    var totalRecords = expenseCount + tripCount + incomeCount;

                    //Only show the welcome screen for users without any records.
                    displayOnboardingWelcome &= totalRecords == 0;

                    if (displayOnboardingWelcome || totalRecords > 0)
                    {
                        OnboardingHostView hostView = new(analyticsScreenTimer, displayOnboardingWelcome, totalRecords > 0);
                        if (shouldDismissMoreMenu)
                        {
                            await AppNavigation.PushPageDismissModal(hostView, DeviceUtilities.IsAndroid);
                        }
                        else
                        {
                            await AppNavigation.PushPage(hostView, DeviceUtilities.IsAndroid);
                        }

                        return true;
                    }
                }

                // Reached when onboarding is already up to date or nothing was shown; without a
                // saved profile the personalisation page is pushed instead.
                if (!ClientTypeManager.Instance.HasSetProfile())
                {
                    PersonalisationInitialiseView intialiseview = new(analyticsScreenTimer);
                    if (shouldDismissMoreMenu)
                    {
                        await AppNavigation.PushPageDismissModal(intialiseview, false);
                    }
                    else
                    {
                        await AppNavigation.PushPage(intialiseview);
                    }

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }
    }
}

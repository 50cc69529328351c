/*
 * Shows a completed business performance check result and offers going back, restarting or
 * comparing with a previous complete input. At construction it records which optional averages are
 * present and reads the previous complete input for the same business code before the current
 * input is saved. It then saves the current input with the flag true, and again with false when no
 * incomplete input is stored. Restart clears all stored check data, calls the supplied handler and
 * pops the page; compare sends an analytics event and pushes the comparison view.
 */
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.BusinessPerformanceCheck;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using static PRIBEZA.App.Extensions.EnumExtensions;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    public class ResultViewModel : BaseViewModel<ResultViewModel>
    {
        #region Fields
        /// <summary>
        /// May be null; it is invoked with a null check during restart.
        /// </summary>
        private readonly Action _bpcRestartHandler;
        private readonly IndustryBenchmark _benchmark;

        /// <summary>
        /// Stays null when there is no previous complete input, and is passed to CompareResultView
        /// as it is.
        /// </summary>
        private FinancialModel _previousInput;
        #endregion

        #region Constructor

        public ResultViewModel(Func<AnalyticsContext> analyticsContext, IndustryBenchmark benchmark, ResultModel resultModel, Action bpcRestartHandler)
            : base(analyticsContext)
        {
            ResultModel = resultModel;
            _benchmark = benchmark;
            _bpcRestartHandler = bpcRestartHandler;
            InitialiseProperties();
        }

        private void InitialiseProperties()
        {

            // commands
            PreviousCommand = new Command(async () => await AppNavigation.PopCurrentPage());
            RestartCommand = new Command(() => RestartBPC());
            CompareCommand = new Command(async () => await HandleCompare());

            // The previous input is looked up here, and again below only when it exists.
            HasPreviousData = BusinessPerformanceCheckManager.Instance.GetPreviousCompleteInput(ResultModel.BusinessType.BusinessCode) != null;
            // A negative minimum marks an average as absent; for example, CostOfSaleMin of -1
            // gives false and 0 gives true.
            HasCOGSAverage = ResultModel.CostOfSaleMin >= 0;
            HasExpenseAverage = ResultModel.ExpenseMin >= 0;

            if (HasPreviousData)
            {
                _previousInput = BusinessPerformanceCheckManager.Instance.GetPreviousCompleteInput(ResultModel.BusinessType.BusinessCode);
            }

            BusinessPerformanceCheckManager.Instance.SaveFinancialInput(ResultModel.FinancialInput, true);

            // When no incomplete input is stored, the current input is saved a second time with
            // the flag false.
            var incompleteModel = BusinessPerformanceCheckManager.Instance.GetIncompleteInput();
            if (incompleteModel == null)
            {
                BusinessPerformanceCheckManager.Instance.SaveFinancialInput(ResultModel.FinancialInput, false);
            }
        }
        #endregion

        #region Commands

        public ICommand CompareCommand { get; set; }
        public ICommand PreviousCommand { get; set; }

        public ICommand RestartCommand { get; set; }
        #endregion

        #region Properties

        public ResultModel ResultModel
        {
            get; private set;
        }

        private bool _hasPreviousData;

        public bool HasPreviousData
        {
            get { return _hasPreviousData; }

            set
            {
                _hasPreviousData = value;
                TriggerPropertyChanged(nameof(HasPreviousData));
            }
        }

        private bool _hasCOGSAverage;

        public bool HasCOGSAverage
        {
            get { return _hasCOGSAverage; }

            set
            {
                _hasCOGSAverage = value;
                TriggerPropertyChanged(nameof(HasCOGSAverage));
            }
        }

        private bool _hasExpenseAverage;

        public bool HasExpenseAverage
        {
            get { return _hasExpenseAverage; }

            set
            {
                _hasExpenseAverage = value;
                TriggerPropertyChanged(nameof(HasExpenseAverage));
            }
        }

        #endregion
        #region Handlers

        /// <summary>
        /// async void because the synchronous Command lambda calls it, so every exception must be
        /// caught here.
        /// </summary>
        private async void RestartBPC()
        {
            try
            {
                // Stored data is cleared first, then the handler runs, and only then is the result
                // page popped.
                BusinessPerformanceCheckManager.Instance.CleanAll();

                _bpcRestartHandler?.Invoke();

                await AppNavigation.PopCurrentPage();
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private async Task HandleCompare()
        {
            try
            {
                // The event call catches its own errors, so a failed report does not stop the
                // navigation that follows.
                ReportCompareAnalyticsEvent();

                await AppNavigation.PushPage(new CompareResultView(_benchmark, _previousInput, ResultModel.FinancialInput));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private void ReportCompareAnalyticsEvent()
        {
            try
            {
                BusinessCode businessCode = ResultModel.BusinessType.BusinessCode;

                // Find returns null when the code is missing; reading IndustryCode would then
                // throw, which the catch below logs so that no event is sent.
                var bt = BusinessPerformanceCheckManager.BusinessTypes.Value.Find(x => x.BusinessCode == businessCode);

                IndustryCode industryCode = bt.IndustryCode;

                // The event carries the industry and business descriptions and a fixed "Business
                // Performance" type.
                AnalyticsUtilities.SendEvent(AnalyticsContext,
                                    EventName.Compare,
                                       new System.Collections.Generic.Dictionary<ParameterName, object>
                                       {
                                           {ParameterName.IndustryType, industryCode.GetDescription() },
                                           {ParameterName.BusinessType , businessCode.GetDescription() },
                                           {ParameterName.Type, "Business Performance" }
                                       });
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        #endregion
    }
}

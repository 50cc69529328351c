using PRIBEZA.App.Managers.BusinessPerformanceCheck;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using System;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.BusinessPerformanceCheck
{
    /// <summary>
    /// A business's previous complete figures against its current ones: the working capital ratio of
    /// each and which way it moved.
    /// </summary>
    public class CompareResultViewModel : BaseViewModel<CompareResultViewModel>
    {
        #region Constructor

        public CompareResultViewModel(Func<AnalyticsContext> analyticsContext, IndustryBenchmark benchmark, FinancialModel previousInput, FinancialModel currentInput)
            : base(analyticsContext)
        {
            var previous = BusinessPerformanceCheckManager.GetWorkingCapitalRatio(previousInput);
            var current = BusinessPerformanceCheckManager.GetWorkingCapitalRatio(currentInput);

            PreviousWorkingCapital = $"Previous: {FormatRatio(previous)}";
            CurrentWorkingCapital = $"Current: {FormatRatio(current)}";
            WorkingCapitalTrendVisibility = previous != null && current != null;

            if (WorkingCapitalTrendVisibility)
            {
                WorkingCapitalTrend = current > previous ? "Improved" : current < previous ? "Declined" : "No change";
                WorkingCapitalTrendColor = current > previous ? Color.FromHex("#008A00") : current < previous ? Color.FromHex("#C60C30") : Color.FromHex("#333333");
                WorkingCapitalTrendIconVisibility = current != previous;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The working capital ratio of the previous figures.
        /// </summary>
        public string PreviousWorkingCapital { get; }

        /// <summary>
        /// The working capital ratio of the current figures.
        /// </summary>
        public string CurrentWorkingCapital { get; }

        /// <summary>
        /// Whether the ratio improved, declined or stayed the same.
        /// </summary>
        public string WorkingCapitalTrend { get; }

        /// <summary>
        /// The trend arrow; a blank placeholder.
        /// </summary>
        public ImageSource WorkingCapitalTrendIcon { get; }

        /// <summary>
        /// Shown when the ratio moved.
        /// </summary>
        public bool WorkingCapitalTrendIconVisibility { get; }

        /// <summary>
        /// Green for better, red for worse.
        /// </summary>
        public Color WorkingCapitalTrendColor { get; }

        /// <summary>
        /// Shown when both figures have a ratio.
        /// </summary>
        public bool WorkingCapitalTrendVisibility { get; }

        #endregion

        #region Methods

        private static string FormatRatio(decimal? ratio)
        {
            return ratio == null ? "no liabilities entered" : $"{ratio:0.00} to 1";
        }

        #endregion
    }
}

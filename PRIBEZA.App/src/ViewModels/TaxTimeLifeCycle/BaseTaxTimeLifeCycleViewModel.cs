using System;
using System.Threading.Tasks;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// Base of the tax time lifecycle screens: the financial year the screen is about, its title
    /// and the pull to refresh each screen handles in its own way.
    /// </summary>
    public abstract class BaseTaxTimeLifeCycleViewModel<T> : BaseViewModel<T> where T : BaseTaxTimeLifeCycleViewModel<T>
    {
        private bool _isRefreshing;

        protected BaseTaxTimeLifeCycleViewModel(Func<AnalyticsContext> analyticsContext, int financialYear) : base(analyticsContext)
        {
            FinancialYear = financialYear;
            RefreshCommand = new AsyncCommand(async () => await HandlePullToRefresh());
        }

        /// <summary>
        /// The financial year, named by the year it ends in.
        /// </summary>
        public int FinancialYear { get; }

        /// <summary>
        /// The financial year as shown and as the key of the year's history, such as "2023-24".
        /// </summary>
        public string FinancialYearText => FinancialYear.ToFinancialYearText(FinancialYearFormat.Short);

        public string PageTitle => $"{FinancialYearText} tax return";

        /// <summary>
        /// True while a pull to refresh runs; the refresh view sets it when pulled.
        /// </summary>
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        /// <summary>
        /// Runs HandlePullToRefresh, from the pull gesture or as the retry of an offline message.
        /// </summary>
        public IAsyncCommand RefreshCommand { get; }

        /// <summary>
        /// Loads the screen's data again; a screen with nothing to reload stops refreshing.
        /// </summary>
        protected virtual Task HandlePullToRefresh()
        {
            IsRefreshing = false;
            return Task.CompletedTask;
        }
    }
}

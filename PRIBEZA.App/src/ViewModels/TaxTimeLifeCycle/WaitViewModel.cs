/*
 * Gives a page two choices: go back by popping the current page, or open the lodgement guide for
 * the same financial year.
 */
using System;
using PRIBEZA.App.Models;
using PRIBEZA.App.Views.TaxTimeLifeCycle;
using PRIBEZA.App.Contracts;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    public class WaitViewModel : BaseTaxTimeLifeCycleViewModel<WaitViewModel>
    {
        public IAsyncCommand WaitCommand => new AsyncCommand(async () => await AppNavigation.PopCurrentPage());

        /// <summary>
        /// The guide view takes the financial year held by the base view model, so both screens
        /// show the same year.
        /// </summary>
        public IAsyncCommand PrepareCommand => new AsyncCommand(async () => await AppNavigation.PushPageDismissModal(new HowToLodgeView(FinancialYear), false));

        public WaitViewModel(Func<AnalyticsContext> analyticsContext, int financialYear) : base(analyticsContext, financialYear)
        {
        }
    }
}

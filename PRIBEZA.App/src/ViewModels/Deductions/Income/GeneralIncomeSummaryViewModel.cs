/*
 * Shows the sole trader's income for the selected financial year. InitialiseData asks
 * GeneralIncomeManager for complete and incomplete totals and for per-month totals, then fills
 * IncomeTotal and a row list with the incomplete row first. CreateListView builds the list page
 * for a row's model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Income;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Income
{
    /// <summary>
    /// The business income summary of the selected financial year: the completed total, the
    /// completed income by month and a row for the incomplete income. Each row opens its list.
    /// </summary>
    public class GeneralIncomeSummaryViewModel : BaseSummaryViewModel<GeneralIncomeSummaryViewModel>
    {
        private string _incomeTotal;

        /// <summary>
        /// The summary is fixed to the sole trader client type.
        /// </summary>
        public GeneralIncomeSummaryViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext, ClientType.SoleTrader)
        {
        }

        #region Properties

        public string IncomeTotal
        {
            get => _incomeTotal;
            set => SetProperty(ref _incomeTotal, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Opens a new income form with no ID; the summary's OnDataChanged travels with it as the
        /// completion handler.
        /// </summary>
        public ICommand AddCommand => new Command(async () => await AppNavigation.PushModal(new GeneralIncomeView(new GeneralIncomeListItemModel
        {
            DataChangedCompletionHandler = OnDataChanged
        })));

        #endregion

        #region Methods

        public override bool InitialiseData()
        {
            try
            {
                var totals = GeneralIncomeManager.Instance.GetIncomeAmountsByIncompleteAndComplete(FinancialYear).ToList();
                // With no completed row, FirstOrDefault gives the amount type's default, and that
                // is what gets formatted.
                IncomeTotal = totals.Where(x => x.Value == CompleteIdentifier).Select(x => x.Value2).FirstOrDefault().FormatCurrency();

                var items = new List<ListItemTemplateModel>();
                var incomplete = totals.FirstOrDefault(x => x.Value == IncompleteIdentifier);
                if (incomplete != null)
                {
                    // The incomplete row shows its third value in brackets and a dash in place of
                    // an amount, and carries no month key.
                    items.Add(CreateItem($"Incomplete ({incomplete.Value3})", "-", GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete, null));
                }

                // Each month row is labelled with the month name and year, and keyed by the first
                // of that month in yyyy/MM/01 form.
                items.AddRange(GeneralIncomeManager.Instance.GetIncomeAmountsByMonth(FinancialYear)
                    .Select(x => CreateItem(x.Value.ToString("MMMM yyyy"), x.Value2.FormatCurrency(),
                        GeneralSummaryListItemModel.GeneralSummaryGroupType.Month, x.Value.ToString("yyyy/MM/01"))));

                ListItems = items;
                DataStale = false;
            }
            catch (Exception ex)
            {
                // A failed load is logged and swallowed: ListItems keeps its old rows, DataStale
                // is left unchanged, and true is still returned.
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        protected override Page CreateListView(GeneralSummaryListItemModel model) => new GeneralIncomeSummaryListView(model);

        #endregion
    }
}

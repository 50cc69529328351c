/*
 * Builds the expense summary rows for the selected financial year. InitialiseData fetches the
 * totals split into complete, incomplete and private groups and sets the complete claim total. It
 * then lists an incomplete row if one exists, month or category rows depending on GroupByIndex,
 * and a private row if one exists. Tapping a row opens GeneralExpenseSummaryListView for its
 * group. The add command gives its form OnDataChanged as the completion handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Expense;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Expense
{
    /// <summary>
    /// The expense summary of the selected financial year for one kind of client: the completed
    /// claim total, the completed expenses grouped by month or by category, and rows for the
    /// incomplete and the completely private expenses. Each row opens its list.
    /// </summary>
    public class GeneralExpenseSummaryViewModel : BaseSummaryViewModel<GeneralExpenseSummaryViewModel>
    {
        /// <summary>
        /// The client types queried together: a sole trader alone, while every other client type
        /// maps to the same two-type list.
        /// </summary>
        private readonly List<ClientType> _clientTypes;
        private string _expenseTotal;

        public GeneralExpenseSummaryViewModel(Func<AnalyticsContext> analyticsContext, ClientType clientType) : base(analyticsContext, clientType)
        {
            // Employee and general expenses are shown together, as in the expense lists.
            _clientTypes = clientType == ClientType.SoleTrader
                ? new List<ClientType> { ClientType.SoleTrader }
                : new List<ClientType> { ClientType.Employee, ClientType.General };
        }

        #region Properties

        public string ExpenseTotal
        {
            get => _expenseTotal;
            set => SetProperty(ref _expenseTotal, value);
        }

        /// <summary>
        /// Index 0 is by month and index 1 by category; InitialiseData treats any index other than
        /// 0 as by category.
        /// </summary>
        public List<string> GroupByOptions { get; } = new List<string> { "By month", "By category" };

        #endregion

        #region Commands

        /// <summary>
        /// A new expense is tagged with this summary's client type, and the form opens modally.
        /// </summary>
        public ICommand AddCommand => new Command(async () => await AppNavigation.PushModal(new GeneralExpenseView(new GeneralExpenseListItemModel
        {
            ClientType = ClientType,
            DataChangedCompletionHandler = OnDataChanged
        })));

        #endregion

        #region Methods

        public override bool InitialiseData()
        {
            try
            {
                // Materialised once because it is searched three times below.
                var totals = GeneralExpenseManager.Instance.GetClaimAmountsByCompleteAndPrivate(FinancialYear, _clientTypes).ToList();
                // With no complete group, FirstOrDefault gives the default of Value2's type, and
                // that default is what gets formatted.
                ExpenseTotal = totals.Where(x => x.Value == CompleteIdentifier).Select(x => x.Value2).FirstOrDefault().FormatCurrency();

                var items = new List<ListItemTemplateModel>();
                var incomplete = totals.FirstOrDefault(x => x.Value == IncompleteIdentifier);
                if (incomplete != null)
                {
                    // Value4 is shown in brackets, e.g. a Value4 of 3 gives "Incomplete (3)"; the
                    // row shows a dash instead of an amount.
                    items.Add(CreateItem($"Incomplete ({incomplete.Value4})", "-", GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete, null));
                }

                if (GroupByIndex == 0)
                {
                    // Each month row's filter is that month's first day in the yyyy/MM/01 format,
                    // where "/" is the current culture's date separator.
                    items.AddRange(GeneralExpenseManager.Instance.GetClaimAmountsByMonth(FinancialYear, _clientTypes)
                        .Select(x => CreateItem(x.Value.ToString("MMMM yyyy"), x.Value2.FormatCurrency(),
                            GeneralSummaryListItemModel.GeneralSummaryGroupType.Month, x.Value.ToString("yyyy/MM/01"))));
                }
                else
                {
                    // Category descriptions are looked up as of 1 January of FinancialYear, and
                    // the filter is the type's ToString value.
                    items.AddRange(GeneralExpenseManager.Instance.GetClaimAmountsByType(FinancialYear, _clientTypes)
                        .Select(x => CreateItem(DeductionTypeManager.MapTypeToDescriptionString(x.Value, new DateTime(FinancialYear, 1, 1)), x.Value2.FormatCurrency(),
                            GeneralSummaryListItemModel.GeneralSummaryGroupType.Category, x.Value.ToString())));
                }

                var completelyPrivate = totals.FirstOrDefault(x => x.Value == PrivateIdentifier);
                if (completelyPrivate != null)
                {
                    // Unlike the incomplete row, the private row shows an amount, Value3, next to
                    // its bracketed Value4.
                    items.Add(CreateItem($"Private ({completelyPrivate.Value4})", completelyPrivate.Value3.FormatCurrency(),
                        GeneralSummaryListItemModel.GeneralSummaryGroupType.Private, null));
                }

                // The rows are published in one assignment, in this order: incomplete first, then
                // the grouped rows, then private last.
                ListItems = items;
                DataStale = false;
            }
            catch (Exception ex)
            {
                // On error, ListItems and DataStale keep their previous values, and true is still
                // returned below.
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        /// <summary>
        /// The list page that a tapped row opens, filtered by the model that CreateItem built.
        /// </summary>
        protected override Page CreateListView(GeneralSummaryListItemModel model) => new GeneralExpenseSummaryListView(model);

        #endregion
    }
}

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
    public class GeneralExpenseSummaryViewModel : BaseViewModel<GeneralExpenseSummaryViewModel>
    {
        private const string CompleteIdentifier = "Complete";
        private const string IncompleteIdentifier = "Incomplete";
        private const string PrivateIdentifier = "Private";

        private readonly List<ClientType> _clientTypes;
        private string _expenseTotal;
        private int _groupByIndex;
        private List<ListItemTemplateModel> _listItems;

        public GeneralExpenseSummaryViewModel(Func<AnalyticsContext> analyticsContext, ClientType clientType) : base(analyticsContext)
        {
            ClientType = clientType;
            // Employee and general expenses are shown together, as in the expense lists.
            _clientTypes = clientType == ClientType.SoleTrader
                ? new List<ClientType> { ClientType.SoleTrader }
                : new List<ClientType> { ClientType.Employee, ClientType.General };
        }

        #region Properties

        public ClientType ClientType { get; }

        public int FinancialYear => Configuration.Settings.SelectedFinancialYear;

        public string FinancialYearText => FinancialYear.ToFinancialYearText(FinancialYearFormat.Long);

        public string ExpenseTotal
        {
            get => _expenseTotal;
            set => SetProperty(ref _expenseTotal, value);
        }

        public List<string> GroupByOptions { get; } = new List<string> { "By month", "By category" };

        /// <summary>
        /// 0 groups the completed expenses by month, 1 by category.
        /// </summary>
        public int GroupByIndex
        {
            get => _groupByIndex;
            set
            {
                if (SetProperty(ref _groupByIndex, value))
                {
                    DataStale = true;
                    InitialiseData();
                }
            }
        }

        public List<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set => SetProperty(ref _listItems, value);
        }

        #endregion

        #region Commands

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
                var totals = GeneralExpenseManager.Instance.GetClaimAmountsByCompleteAndPrivate(FinancialYear, _clientTypes).ToList();
                ExpenseTotal = totals.Where(x => x.Value == CompleteIdentifier).Select(x => x.Value2).FirstOrDefault().FormatCurrency();

                var items = new List<ListItemTemplateModel>();
                var incomplete = totals.FirstOrDefault(x => x.Value == IncompleteIdentifier);
                if (incomplete != null)
                {
                    items.Add(CreateItem($"Incomplete ({incomplete.Value4})", "-", GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete, null));
                }

                if (GroupByIndex == 0)
                {
                    items.AddRange(GeneralExpenseManager.Instance.GetClaimAmountsByMonth(FinancialYear, _clientTypes)
                        .Select(x => CreateItem(x.Value.ToString("MMMM yyyy"), x.Value2.FormatCurrency(),
                            GeneralSummaryListItemModel.GeneralSummaryGroupType.Month, x.Value.ToString("yyyy/MM/01"))));
                }
                else
                {
                    items.AddRange(GeneralExpenseManager.Instance.GetClaimAmountsByType(FinancialYear, _clientTypes)
                        .Select(x => CreateItem(DeductionTypeManager.MapTypeToDescriptionString(x.Value, new DateTime(FinancialYear, 1, 1)), x.Value2.FormatCurrency(),
                            GeneralSummaryListItemModel.GeneralSummaryGroupType.Category, x.Value.ToString())));
                }

                var completelyPrivate = totals.FirstOrDefault(x => x.Value == PrivateIdentifier);
                if (completelyPrivate != null)
                {
                    items.Add(CreateItem($"Private ({completelyPrivate.Value4})", completelyPrivate.Value3.FormatCurrency(),
                        GeneralSummaryListItemModel.GeneralSummaryGroupType.Private, null));
                }

                ListItems = items;
                DataStale = false;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return true;
        }

        private ListItemTemplateModel CreateItem(string title, string displayValue, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter)
        {
            return new ListItemTemplateModel
            {
                Title = title,
                DisplayValue = displayValue,
                ShowChevron = true,
                Tapped = async () => await AppNavigation.PushPage(new GeneralExpenseSummaryListView(new GeneralSummaryListItemModel
                {
                    FinancialYear = FinancialYear,
                    GroupType = groupType,
                    GroupFilter = groupFilter,
                    ClientType = ClientType,
                    DataChangedCompletionHandler = () => DataStale = true
                }))
            };
        }

        /// <summary>
        /// Runs after a new expense is saved: reloads the summary and closes the form.
        /// </summary>
        private async void OnDataChanged()
        {
            try
            {
                DataStale = true;
                InitialiseData();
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

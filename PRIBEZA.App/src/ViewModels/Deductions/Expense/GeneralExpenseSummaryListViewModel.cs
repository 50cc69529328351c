/*
 * Shows one financial year's general expenses as a grouped list, chosen by a group type (month,
 * category, incomplete, complete or private) and a filter string held in
 * GeneralSummaryListItemModel. The constructor only sets the title. InitialiseData, guarded by
 * IsBusy and DataStale, fetches the expenses newest first through the static GetExpenseList, works
 * out a total and builds ListItems as group header rows, each followed by its expense rows.
 * Tapping an expense row opens GeneralExpenseView modally; when that view reports a change,
 * OnDataChanged marks the data stale, pops pages and the caller's completion handler is invoked,
 * so the next InitialiseData call rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Expense;

namespace PRIBEZA.App.ViewModels.Deductions.Expense
{
    public class GeneralExpenseSummaryListViewModel : BaseViewModel<GeneralExpenseSummaryListViewModel>
    {
        private string _expenseTypeTitle;

        private string _expenseTotal;
        private ListItemTemplateModel _headerItem;
        private List<ListItemTemplateModel> _listItems;
        /// <summary>
        /// Set in InitialiseData and reused by OnDataChanged so the follow-up query uses the same
        /// client types as the displayed list.
        /// </summary>
        private List<ClientType> _clientTypes;
        private ListItemTemplateModel _selectedItem;

        public GeneralExpenseSummaryListViewModel(Func<AnalyticsContext> analyticsContext, GeneralSummaryListItemModel modelData) :
            base(analyticsContext)
        {
            ModelData = modelData;
            ExpenseTypeTitle = GetHeaderText(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter);
        }

        public GeneralSummaryListItemModel ModelData { get; set; }

        public string ExpenseTypeTitle
        {
            get => _expenseTypeTitle;
            set
            {
                _expenseTypeTitle = value;
                TriggerPropertyChanged(nameof(ExpenseTypeTitle));
            }
        }

        public string ExpenseTotal
        {
            get => _expenseTotal;
            set
            {
                _expenseTotal = value;
                TriggerPropertyChanged(nameof(ExpenseTotal));
            }
        }

        public ListItemTemplateModel HeaderItem
        {
            get => _headerItem;
            set
            {
                _headerItem = value;
                TriggerPropertyChanged(nameof(HeaderItem));
            }
        }

        public List<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set
            {
                _listItems = value;
                TriggerPropertyChanged(nameof(ListItems));
            }
        }

        public ListItemTemplateModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                TriggerPropertyChanged(nameof(SelectedItem));

                // Clearing the selection re-enters this setter with null, which stops at this
                // check, so the recursion is one level deep and SelectedItem is null by the time
                // Tapped runs. Group header and total rows have no Tapped, so they stay selected.
                if (value?.Tapped != null)
                {
                    SelectedItem = null;
                    value.Tapped();
                }
            }
        }

        /// <summary>
        /// Returns false when a load is already running or the data is not stale, and true
        /// otherwise, including after a logged exception.
        /// </summary>
        public override bool InitialiseData()
        {
            if (IsBusy)
            {
                return false;
            }

            try
            {
                IsBusy = true;

                // This early return still passes through the finally block, so IsBusy is reset.
                if (!DataStale)
                {
                    return false;
                }

                using (new PerfTimerLogger())
                {
                    // Employee and General are used by default; a SoleTrader client replaces that
                    // set with SoleTrader alone.
                    _clientTypes = new List<ClientType> { ClientType.Employee, ClientType.General };
                    if (ModelData.ClientType == ClientType.SoleTrader)
                    {
                        _clientTypes = new List<ClientType> { ClientType.SoleTrader };
                    }

                    var expenseList = GetExpenseList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter, _clientTypes)
                        .OrderByDescending(x => x.Date)
                        .ToList();

                    // Private lists total Cost, Incomplete lists get no total, and every other
                    // group type totals ClaimAmount, matching what GetValue shows per row.
                    if (ModelData.GroupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
                    {
                        ExpenseTotal = expenseList.Sum(x => x.Cost).FormatCurrency();
                    }
                    else if (ModelData.GroupType != GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
                    {
                        ExpenseTotal = expenseList.Sum(x => x.ClaimAmount).FormatCurrency();
                    }

                    // For Incomplete lists ExpenseTotal is not assigned here, so the header would
                    // show "-", and the check below keeps it out of the list.
                    HeaderItem = new ListItemTemplateModel { Title = ExpenseTypeTitle, DisplayValue = ExpenseTotal ?? "-", Template = ListItemTemplateModel.ItemTemplate.Header };

                    var listItems = GetListItems(expenseList);
                    if (ExpenseTotal != null)
                    {
                        listItems.Insert(0, HeaderItem);
                    }

                    ListItems = listItems;

                    // Only reached on success; after an exception DataStale stays true, so the
                    // next call tries again.
                    DataStale = false;
                }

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
        /// Month lists parse the filter as a date and do not use financialYear. A Category filter
        /// that does not parse as a DeductionType, or any group type not handled here, yields an
        /// empty sequence. Enum.TryParse also accepts a numeric string.
        /// </summary>
        public static IEnumerable<GeneralExpenseModel> GetExpenseList(int financialYear,
            GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter, List<ClientType> clientTypes = null)
        {
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                // An unparseable filter makes DateTime.Parse throw; the callers in this class
                // catch and log it.
                var dateToFilter = DateTime.Parse(groupFilter);
                return GeneralExpenseManager.Instance.GetCompletedExpensesForMonth(dateToFilter, clientTypes);
            }

            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Category)
            {
                if (Enum.TryParse(groupFilter, out DeductionType parsedType))
                {
                    var types = new List<DeductionType>
                    {
                        parsedType
                    };
                    return GeneralExpenseManager.Instance
                        .GetCompleteExpensesOfTypeThatAreNotCompletelyPrivate(financialYear, types, clientTypes);
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
            {
                return GeneralExpenseManager.Instance.GetIncompleteExpenses(financialYear, clientTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete)
            {
                return GeneralExpenseManager.Instance.GetCompleteExpensesThatAreNotCompletelyPrivate(financialYear, clientTypes);
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
            {
                return GeneralExpenseManager.Instance.GetCompletelyPrivateExpenses(financialYear, clientTypes);
            }

            return Array.Empty<GeneralExpenseModel>();
        }

        /// <summary>
        /// Each group adds one header row, whose title and total come from ListItemItemModelGroup,
        /// followed by that group's expense rows in their incoming order.
        /// </summary>
        public List<ListItemTemplateModel> GetListItems(IEnumerable<GeneralExpenseModel> expenses)
        {
            var listItems = new List<ListItemTemplateModel>();
            // LINQ GroupBy keeps the order in which keys first appear, so with newest-first input
            // the groups are ordered by their newest expense.
            foreach (var grouping in expenses
                .Select(item => GetCellFromExpense(item, ModelData.GroupType, true))
                .GroupBy(x => x.GroupHeader)
                .Select(x => new ListItemItemModelGroup(x, x.Key, null))
                .ToList())
            {
                var itemConverter = new CurrencyWithFormattedZeroConverter("");

                listItems.Add(new ListItemTemplateModel
                {
                    Title = grouping.Title,
                    DisplayValue = itemConverter.Convert(grouping.ValueTotal, typeof(string), null,
                        System.Globalization.CultureInfo.DefaultThreadCurrentCulture).ToString(),
                    Value = grouping.ValueTotal,
                    IsGroupHeader = true,
                    Template = ListItemTemplateModel.ItemTemplate.GroupHeader
                });

                foreach (var item in grouping)
                {
                    listItems.Add(item);
                }
            }

            return listItems;
        }

        /// <summary>
        /// Month titles use the full month name and four-digit year of the parsed filter. Category
        /// titles are looked up as of 1 January of financialYear. A Category filter that does not
        /// parse falls through to "Expenses".
        /// </summary>
        private string GetHeaderText(int financialYear, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter)
        {
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                var date = DateTime.Parse(groupFilter);
                return date.ToString("MMMM yyyy");
            }

            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Category)
            {
                if (Enum.TryParse(groupFilter, out DeductionType parsedType))
                {
                    return DeductionTypeManager.MapTypeToDescriptionString(parsedType, new DateTime(financialYear, 1, 1));
                }
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
            {
                return "Incomplete Expenses";
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete)
            {
                return "Completed Expenses";
            }
            else if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
            {
                return "Private Expenses";
            }

            return "Expenses";
        }

        /// <summary>
        /// Private lists show what the expense cost, and all other lists show the amount claimed.
        /// </summary>
        private static decimal? GetValue(GeneralExpenseModel expenseModel, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType)
        {
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Private)
            {
                return expenseModel.Cost;
            }

            return expenseModel.ClaimAmount;
        }

        /// <summary>
        /// A null amount is shown as "-" rather than a formatted zero.
        /// </summary>
        private static string GetDisplayValue(GeneralExpenseModel expenseModel, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType)
        {
            var value = GetValue(expenseModel, groupType);
            if (value != null)
            {
                return value.FormatCurrency();
            }

            return "-";
        }

        /// <summary>
        /// Builds one tappable expense row whose GroupHeader decides which group GetListItems
        /// places it in.
        /// </summary>
        private ListItemTemplateModel GetCellFromExpense(GeneralExpenseModel expenseModel, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, bool indent)
        {
            var listItem = new ListItemTemplateModel
            {
                Title = expenseModel.DisplayDate,
                Description = expenseModel.Description,
                Value = GetValue(expenseModel, groupType).GetValueOrDefault(),
                DisplayValue = GetDisplayValue(expenseModel, groupType),
                Indent = indent,
                Template = ListItemTemplateModel.ItemTemplate.Expense,
                ShowChevron = true,
                Tapped = async () =>
                {
                    // SelectedItem calls Tapped without awaiting it, so errors from opening the
                    // modal are caught and logged here.
                    try
                    {
                        await AppNavigation.PushModal(new GeneralExpenseView(new GeneralExpenseListItemModel
                        {
                            GeneralExpenseID = expenseModel.PK,
                            DataChangedCompletionHandler = () =>
                            {
                                OnDataChanged();
                                ModelData.DataChangedCompletionHandler?.Invoke();
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        ServiceUtilities.Logging.LogError(ex);
                    }
                }
            };

            // Month lists group by deduction type description, and an expense whose type is null
            // or default keeps a null GroupHeader. All other lists group by the expense's month
            // and year.
            if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
            {
                if (expenseModel.Type.IsNullOrDefault() == false)
                {
                    listItem.GroupHeader = DeductionTypeManager.MapTypeToDescriptionString(expenseModel.Type, expenseModel.Date);
                }
            }
            else
            {
                listItem.GroupHeader = expenseModel.Date.ToString("MMMM yyyy");
            }

            return listItem;
        }

        /// <summary>
        /// Marks the data stale and re-runs the same query. When it now returns nothing, an extra
        /// page is popped from the root navigation stack besides the current page.
        /// </summary>
        private void OnDataChanged()
        {
            using (new PerfTimerLogger())
            {
                try
                {
                    DataStale = true;
                    // Tapped rows exist only after InitialiseData has built them, so _clientTypes
                    // is set by the time this runs.
                    if (!GetExpenseList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter, _clientTypes).Any())
                    {
                        // PopAsync is not awaited, so it overlaps with the pop below.
                        AppNavigation.GetRootNavigationPage().PopAsync();
                    }

                    AppNavigation.PopCurrentPage();
                }
                catch (Exception ex)
                {
                    ServiceUtilities.Logging.LogError(ex);
                }
            }
        }
    }
}

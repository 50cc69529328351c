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
    public class GeneralIncomeSummaryViewModel : BaseViewModel<GeneralIncomeSummaryViewModel>
    {
        private const string CompleteIdentifier = "Complete";
        private const string IncompleteIdentifier = "Incomplete";

        private string _incomeTotal;
        private List<ListItemTemplateModel> _listItems;

        public GeneralIncomeSummaryViewModel(Func<AnalyticsContext> analyticsContext) : base(analyticsContext)
        {
        }

        #region Properties

        public int FinancialYear => Configuration.Settings.SelectedFinancialYear;

        public string FinancialYearText => FinancialYear.ToFinancialYearText(FinancialYearFormat.Long);

        public string IncomeTotal
        {
            get => _incomeTotal;
            set => SetProperty(ref _incomeTotal, value);
        }

        public List<ListItemTemplateModel> ListItems
        {
            get => _listItems;
            set => SetProperty(ref _listItems, value);
        }

        #endregion

        #region Commands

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
                IncomeTotal = totals.Where(x => x.Value == CompleteIdentifier).Select(x => x.Value2).FirstOrDefault().FormatCurrency();

                var items = new List<ListItemTemplateModel>();
                var incomplete = totals.FirstOrDefault(x => x.Value == IncompleteIdentifier);
                if (incomplete != null)
                {
                    items.Add(CreateItem($"Incomplete ({incomplete.Value3})", "-", GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete, null));
                }

                items.AddRange(GeneralIncomeManager.Instance.GetIncomeAmountsByMonth(FinancialYear)
                    .Select(x => CreateItem(x.Value.ToString("MMMM yyyy"), x.Value2.FormatCurrency(),
                        GeneralSummaryListItemModel.GeneralSummaryGroupType.Month, x.Value.ToString("yyyy/MM/01"))));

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
                Tapped = async () => await AppNavigation.PushPage(new GeneralIncomeSummaryListView(new GeneralSummaryListItemModel
                {
                    FinancialYear = FinancialYear,
                    GroupType = groupType,
                    GroupFilter = groupFilter,
                    ClientType = ClientType.SoleTrader,
                    DataChangedCompletionHandler = () => DataStale = true
                }))
            };
        }

        /// <summary>
        /// Runs after new income is saved: reloads the summary and closes the form.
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

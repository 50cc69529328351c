using System;
using System.Collections.Generic;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions
{
    /// <summary>
    /// Base of the trip, expense and income summaries of the selected financial year: rows of the
    /// records, grouped as chosen, each opening its list.
    /// </summary>
    public abstract class BaseSummaryViewModel<T> : BaseViewModel<T>
    {
        protected const string CompleteIdentifier = "Complete";
        protected const string IncompleteIdentifier = "Incomplete";
        protected const string PrivateIdentifier = "Private";

        private int _groupByIndex;
        private List<ListItemTemplateModel> _listItems;

        protected BaseSummaryViewModel(Func<AnalyticsContext> analyticsContext, ClientType clientType) : base(analyticsContext)
        {
            ClientType = clientType;
        }

        public ClientType ClientType { get; }

        public int FinancialYear => Configuration.Settings.SelectedFinancialYear;

        public string FinancialYearText => FinancialYear.ToFinancialYearText(FinancialYearFormat.Long);

        /// <summary>
        /// How the completed records are grouped, as the summary's GroupByOptions list them.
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

        /// <summary>
        /// The list of a row's records.
        /// </summary>
        protected abstract Page CreateListView(GeneralSummaryListItemModel model);

        protected ListItemTemplateModel CreateItem(string title, string displayValue, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter)
        {
            return new ListItemTemplateModel
            {
                Title = title,
                DisplayValue = displayValue,
                ShowChevron = true,
                Tapped = async () => await AppNavigation.PushPage(CreateListView(new GeneralSummaryListItemModel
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
        /// Runs after a new record is saved: reloads the summary and closes the form.
        /// </summary>
        protected async void OnDataChanged()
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
    }
}

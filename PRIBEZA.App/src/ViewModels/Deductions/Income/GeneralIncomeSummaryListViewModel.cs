/*
 * Builds the list of income entries for one summary group: one month, or the incomplete or
 * complete income of a financial year. The constructor sets the title from ModelData's group type
 * and filter. InitialiseData fetches the entries through GetBusinessIncomeList, sorts them, totals
 * them, and flattens them into rows through GetListItems and GetCellFromIncome. Tapping a row
 * opens an edit modal, and its completion handler calls OnDataChanged, which marks the data stale
 * and pops pages. The handler then passes the change on to ModelData's own handler.
 */
using PRIBEZA.App.Controls;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Deductions.Income;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.Income
{
	public class GeneralIncomeSummaryListViewModel : BaseViewModel<GeneralIncomeSummaryListViewModel>
	{
		private string _incomeTypeTitle;
		/// <summary>
		/// For the Incomplete group InitialiseData never sets this, so it stays null and the header
		/// row is left out of ListItems.
		/// </summary>
		private string _incomeTotal;
		private ListItemTemplateModel _headerItem;
		private List<ListItemTemplateModel> _listItems;
		private ListItemTemplateModel _selectedItem;

		#region Properties

		public GeneralSummaryListItemModel ModelData { get; set; }

		public System.Action DataChangedCompletionHandler { get; set; }

		public string IncomeTypeTitle
		{
			get => _incomeTypeTitle;
			set
			{
				_incomeTypeTitle = value;
				TriggerPropertyChanged();
			}
		}

		public string IncomeTotal
		{
			get => _incomeTotal;
			set
			{
				_incomeTotal = value;
				TriggerPropertyChanged();
			}
		}

		public ListItemTemplateModel HeaderItem
		{
			get => _headerItem;
			set
			{
				_headerItem = value;
				TriggerPropertyChanged();
			}
		}

		public List<ListItemTemplateModel> ListItems
		{
			get => _listItems;
			set
			{
				_listItems = value;
				TriggerPropertyChanged();
			}
		}

		public ListItemTemplateModel SelectedItem
		{
			get => _selectedItem;
			set
			{
				_selectedItem = value;
				TriggerPropertyChanged();

				// Setting the selection back to null re-enters this setter, which only raises a
				// change. The row is then unselected, so a later tap on the same row gives a new
				// value.
				if (value?.Tapped != null)
				{
					SelectedItem = null;
					value.Tapped();
				}
			}
		}

		#endregion

		#region Constructors

		public GeneralIncomeSummaryListViewModel(Func<AnalyticsContext> analyticsContext, GeneralSummaryListItemModel modelData) : base(analyticsContext)
		{
			ModelData = modelData;
			// For Month the filter must parse as a date, or construction throws.
			IncomeTypeTitle = GetHeaderText(ModelData.GroupType, ModelData.GroupFilter);
		}

		#endregion

		#region Data methods

		public override bool InitialiseData()
		{
			// Returns false when busy or not stale. Returns true after a rebuild, and also after
			// an exception has been logged.
			if (IsBusy) { return false; }

			try
			{
				IsBusy = true;

				// Leaving early here still runs the finally block, so IsBusy goes back to false.
				if (!DataStale) { return false; }

				using (new PerfTimerLogger(nameof(InitialiseData)))
				{
					// Newest date comes first, with ties by amount: two entries on one day for 50
					// and 120 list the 120 first.
					var model = GetBusinessIncomeList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter)
						.OrderByDescending(x => x.TransactionDate)
						.ThenByDescending(x => x.Amount).ToList();

					// Get income total
					if (ModelData.GroupType != GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
					{
						// LINQ skips null amounts, and an empty group sums to zero.
						IncomeTotal = model.Sum(x => x.Amount).FormatCurrency();
					}

					// This is built even when IncomeTotal is null, with "-" as its value, but it
					// is only inserted into the list when a total exists.
					HeaderItem = new ListItemTemplateModel()
					{
						Title = IncomeTypeTitle,
						DisplayValue = IncomeTotal ?? "-",
						IsHeader = true,
						Template = ListItemTemplateModel.ItemTemplate.Header,
						ShowChevron = false,
						ShowSeparatorLine = true
					};

					// Get list items
					var listItems = GetListItems(model);

					// Add income total header
					if (IncomeTotal != null)
					{
						// Index 0 puts the total above every month group header.
						listItems.Insert(0, HeaderItem);
					}

					ListItems = listItems;

					// This is only cleared on success. After an exception the data stays stale, so
					// the next call tries again.
					DataStale = false;
					return true;
				}
			}
			catch (Exception e)
			{
				e.LogError();
				return true;
			}
			finally
			{
				IsBusy = false;
			}
		}

		#endregion

		#region Private methods

		private List<ListItemTemplateModel> GetListItems(List<GeneralIncomeModel> income)
		{
			var listItems = new List<ListItemTemplateModel>();

			// The rows arrive already sorted by date descending. GroupBy keeps keys in the order
			// they first appear, so March 2021 rows come before February 2021 rows.
			var model = income.Select(item => GetCellFromIncome(item, ModelData.GroupType, true))
				.GroupBy(x => x.GroupHeader)
				.Select(x => new ListItemItemModelGroup(x, x.Key))
				.ToList();

			foreach (var item in model)
			{
				// A zero total shows "-", as an income with no amount does.
				var converter = new CurrencyWithFormattedZeroConverter("-");

				// A month's page is one group, which the page's header already shows.
				if (ModelData.GroupType != GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
				{
					// Each group header row carries the group's ValueTotal as both Value and
					// formatted text.
					listItems.Add(new ListItemTemplateModel
					{
						Title = item.Title,
						DisplayValue = converter.Convert(item.ValueTotal, typeof(string), null, System.Globalization.CultureInfo.DefaultThreadCurrentCulture).ToString(),
						Value = item.ValueTotal,
						IsGroupHeader = true,
						Template = ListItemTemplateModel.ItemTemplate.GroupHeader
					});
				}

				// A group's rows follow directly after its header, in their sorted order.
				foreach (var details in item)
				{
					listItems.Add(details);
				}
			}

			return listItems;
		}

		/// <summary>
		/// Month expects groupFilter to be a date string that DateTime.Parse accepts and fails
		/// otherwise; the other groups need no filter. Unknown group types give an empty list.
		/// </summary>
		public static IEnumerable<GeneralIncomeModel> GetBusinessIncomeList(int financialYear, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter = null)
		{
			switch (groupType)
			{
				case GeneralSummaryListItemModel.GeneralSummaryGroupType.Month:
					// A null or unparsable filter throws here. Parsing follows the current
					// culture.
					var date = DateTime.Parse(groupFilter);
					return GeneralIncomeManager.Instance.GetCompleteIncomeForMonth(date);
				case GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete:
					return GeneralIncomeManager.Instance.GetIncompleteIncome(financialYear);
				case GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete:
					return GeneralIncomeManager.Instance.GetCompleteIncome(financialYear);
				default:
					return new GeneralIncomeModel[0];
			}
		}

		/// <summary>
		/// A missing amount gives Value 0, while DisplayValue shows "-".
		/// </summary>
		protected ListItemTemplateModel GetCellFromIncome(GeneralIncomeModel incomeModel,
			GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, bool indent)
		{
			var cell = new ListItemTemplateModel
			{
				Title = incomeModel.DisplayDate,
				Description = incomeModel.Description,
				Value = incomeModel.Amount.GetValueOrDefault(),
				DisplayValue = GetDisplayValue(incomeModel, groupType),
				Indent = indent,
				Template = ListItemTemplateModel.ItemTemplate.Income,
				ShowChevron = true,
				Tapped = async () =>
				{
					try
					{
						// The completion handler first refreshes this list, then invokes
						// ModelData's handler, so whoever supplied ModelData also learns of the
						// edit.
						await AppNavigation.PushModal(new GeneralIncomeView(new GeneralIncomeListItemModel
						{
							GeneralIncomeID = incomeModel.PK,
							DataChangedCompletionHandler = () =>
							{
								OnDataChanged();
								ModelData.DataChangedCompletionHandler?.Invoke();
							}
						}), true);
					}
					catch (Exception e)
					{
						// The SelectedItem setter calls Tapped without awaiting it, so failures of
						// the push are logged here rather than passed up.
						e.LogError();
					}
				},
				GroupHeader = incomeModel.TransactionDate.ToString("MMMM yyyy")
			};

			return cell;
		}

		private static string GetHeaderText(GeneralSummaryListItemModel.GeneralSummaryGroupType groupType, string groupFilter)
		{
			if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Month)
			{
				// For example, "2021-03-01" becomes "March 2021" under an English culture.
				return DateTime.Parse(groupFilter).ToString("MMMM yyyy");
			}

			if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
			{
				return "Incomplete income";
			}

			if (groupType == GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete)

			{
				return "Completed income";
			}

			return "Income";
		}

		private static string GetDisplayValue(
			GeneralIncomeModel incomeModel, GeneralSummaryListItemModel.GeneralSummaryGroupType groupType)
		{
			return incomeModel.Amount.HasValue ? incomeModel.Amount.FormatCurrency() : "-";
		}

		private void OnDataChanged()
		{
			using (new PerfTimerLogger(nameof(OnDataChanged)))
			{
				try
				{
					// Marking the data stale makes the next InitialiseData rebuild the list
					// instead of returning early.
					DataStale = true;

					var model = GetBusinessIncomeList(ModelData.FinancialYear, ModelData.GroupType, ModelData.GroupFilter);
					// If the group has no entries left after the edit, the top page of the root
					// navigation stack is popped as well, before the current page.
					if (!model.Any())
					{
						AppNavigation.GetRootNavigationPage().PopAsync();
					}

					AppNavigation.PopCurrentPage();
				}
				catch (Exception e)
				{
					e.LogError();
				}
			}
		}
		#endregion
	}
}

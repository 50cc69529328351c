/*
 * Builds the rows shown on deduction upload list screens and rebuilds them after an item is
 * edited. BaseUploadListItemsViewModel fills ListItems from the subclass's GetListItems, but only
 * when DataStale is set and no load is already running. BaseUploadVehicleListItemsViewModel adds
 * factory helpers for header, group, logbook, expense and trip rows. Tapping an expense or trip
 * row opens its edit screen and passes OnDataChanged as the completion handler, so a change marks
 * the data stale, rebuilds the list and pops pages.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.Expense;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
	public abstract class BaseUploadListItemsViewModel<T> : BaseUploadViewModel<T>
	{
		private ObservableCollection<ListItemTemplateModel> _listItems;
		/// <summary>
		/// The setter swaps in a whole new collection and raises change notification, so the bound
		/// view picks up the replacement rather than per-item changes.
		/// </summary>
		public ObservableCollection<ListItemTemplateModel> ListItems
		{
			get { return _listItems; }
			set
			{
				_listItems = value;
				TriggerPropertyChanged(nameof(ListItems));
			}
		}

		public BaseUploadListItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData) =>
			LoadModelData(modelData);

        public override void LoadModelData(DeductionsUploadModel modelData)
        {
            base.LoadModelData(modelData);
        }

        /// <summary>
        /// Returns true only when the rows were actually rebuilt; it returns false when a load is
        /// in progress, when the data is not stale, or when building throws.
        /// </summary>
        public override bool InitialiseData()
        {
            if (IsBusy) return false;
            try
            {
                IsBusy = true;
                // An early return here still runs the finally block, so IsBusy is reset to false.
                if (!DataStale) return false;

                using var plt = new PerfTimerLogger(nameof(InitialiseData));
                ListItems = new ObservableCollection<ListItemTemplateModel>(GetListItems());
                // DataStale is cleared only after GetListItems succeeds; if it throws, the data
                // stays stale and the next call retries the build.
                DataStale = false;
                return true;
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected abstract List<ListItemTemplateModel> GetListItems();

        /// <summary>
        /// Because this is async void, exceptions cannot reach the caller, so everything is caught
        /// and logged here.
        /// </summary>
        protected virtual async void OnDataChanged()
        {
            using var plt = new PerfTimerLogger("OnDataChanged");

            try
            {
                // The data must be marked stale first, or InitialiseData returns early and keeps
                // the old rows. If a load is already running, it still returns false without
                // rebuilding, and the pops below go ahead with the current rows.
                DataStale = true;
                InitialiseData();

                // Pops the edit page. If the rebuilt list has no items, a second page is popped as
                // well.
                await AppNavigation.PopCurrentPage();
                if (!ListItemsExist())
                    await AppNavigation.PopCurrentPage();
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        protected abstract bool ListItemsExist();
    }

	public abstract class BaseUploadVehicleListItemsViewModel<T> : BaseUploadListItemsViewModel<T>
	{
		public BaseUploadVehicleListItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
		{
		}

		protected ListItemTemplateModel CreateHeaderCell(string title, string displayValue = "")
		{
			return new ListItemTemplateModel
			{
				IsHeader = true,
				Title = title,
				Template = ListItemTemplateModel.ItemTemplate.Header,
				DisplayValue = displayValue
			};
		}

		protected ListItemTemplateModel CreateSubGroupHeaderCell(string title, string total)
		{
			return new ListItemTemplateModel
			{
				IsSubGroupHeader = true,
				IsSingleLineItem = true,
				Indent = true,
				Title = title,
				DisplayValue = total,
				Template = ListItemTemplateModel.ItemTemplate.SubHeader
			};
		}

		protected ListItemTemplateModel CreateVehicleRegistrationHeaderCell(string vehicleRegistration, string displayValue = "")
		{
			return new ListItemTemplateModel
			{
				IsSingleLineItem = true,
				Title = vehicleRegistration,
				GroupHeader = vehicleRegistration,
				IsGroupHeader = true,
				Template = ListItemTemplateModel.ItemTemplate.GroupHeader,
				DisplayValue = displayValue
			};
		}

		/// <summary>
		/// The percentage is shown truncated, not rounded, to two decimals.
		/// </summary>
		protected ListItemTemplateModel CreateLogbookCell(string title, decimal percent)
		{
			return new ListItemTemplateModel
			{
				IsSingleLineItem = true,
				Title = title,
				DisplayValue = percent.FormatPercentageTruncateTwoDecimal(),
				Template = ListItemTemplateModel.ItemTemplate.Trip,
				Indent = false
			};
		}

		/// <summary>
		/// When adjustClaimAmountWithGST is set, the amount comes from GstAdjustedClaimAmount using
		/// the GST registration details in ModelData. Otherwise the raw ClaimAmount is used, and a
		/// null amount gives a Value of 0.
		/// </summary>
		protected ListItemTemplateModel CreateExpenseCell(GeneralExpenseModel expense, string groupHeader = "", bool adjustClaimAmountWithGST = false)
		{
			var model = new ListItemTemplateModel
			{
				GroupHeader = groupHeader,
				Title = expense.Date.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay),
				Description = expense.Description,
				Indent = true,
				Tapped = async () => await OnTapExpense(expense),
				Template = ListItemTemplateModel.ItemTemplate.Expense,
				Type = ListItemTemplateModel.DisplayValueType.Expense
			};

			if (adjustClaimAmountWithGST)
            {
				model.Value = expense.GstAdjustedClaimAmount(ModelData.RegisteredForGst, ModelData.RegisteredForGstWholeYear,
					ModelData.GSTRegisteredDates);
				model.DisplayValue = expense
					.GstAdjustedClaimAmount(ModelData.RegisteredForGst, ModelData.RegisteredForGstWholeYear,
						ModelData.GSTRegisteredDates).FormatCurrency();
				// Expenses inside the GST registration period are flagged with an asterisk.
				model.AddAsterisk = expense.InGstRegistrationPeriod;
			}
            else
            {
	            model.Value = expense.ClaimAmount ?? 0;
	            model.DisplayValue = expense.ClaimAmount.FormatCurrency();
	            // Clears the flag on the passed expense object itself as well as on the row, so
	            // later readers of that expense see false.
	            expense.InGstRegistrationPeriod = model.AddAsterisk = false;
            }

			return model;
		}

		protected ListItemTemplateModel CreateTripCell(TripModel trip, string groupHeader = "")
		{
			return new ListItemTemplateModel
			{
				GroupHeader = groupHeader,
				Title = trip.Date.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay),
				Description = trip.Description,
				Value = trip.TotalDistance,
				DisplayValue = trip.TotalDistance.FormatDistance(),
				Indent = true,
				Tapped = async () => await OnTapTrip(trip),
				Template = ListItemTemplateModel.ItemTemplate.Trip,
				Type = ListItemTemplateModel.DisplayValueType.Trip
			};
		}

		/// <summary>
		/// Opens the expense editor as a modal for this record's key. Navigation errors are logged
		/// and not rethrown.
		/// </summary>
		protected async Task OnTapExpense(GeneralExpenseModel item)
		{
			try
            {
				await AppNavigation.PushModal(new GeneralExpenseView(new GeneralExpenseListItemModel
				{
					GeneralExpenseID = item.PK,
					DataChangedCompletionHandler = OnDataChanged
				}), true);
            }
            catch (Exception e)
            {
	            ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// Opens the trip editor through DeductionUtility for this record's key. OnDataChanged runs
        /// when the trip is changed, and errors are logged.
        /// </summary>
        protected async Task OnTapTrip(TripModel item)
        {
	        try
	        {
				await DeductionUtility.NavigateToTrip(new TripListItemModel
	            {
	                TripID = item.PK,
	                DataChangedCompletionHandler = OnDataChanged
	            });
            }
            catch (Exception e)
            {
	            ServiceUtilities.Logging.LogError(e);
            }
        }
    }
}

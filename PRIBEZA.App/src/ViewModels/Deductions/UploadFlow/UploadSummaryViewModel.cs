/*
 * Builds the review rows shown before the upload, and starts the upload through
 * DeductionUploadManager with the shared model. Each row carries a count and a factory for its
 * list page. AddRow drops any row whose count is zero, so only lists with records appear under the
 * header. InitialiseData forces DataStale before handing over to the base class, so the rows are
 * rebuilt from fresh counts on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Managers.Deductions.Upload;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Income;
using PRIBEZA.App.Views.Deductions.UploadFlow;
using Xamarin.Forms;
using static PRIBEZA.App.Models.Deductions.GeneralSummaryListItemModel;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// The last step before the upload: the year's records to review, each list opened from its
    /// row, and the upload itself. The rows are counted again each time the page shows.
    /// </summary>
    public class UploadSummaryViewModel : BaseUploadListItemsViewModel<UploadSummaryViewModel>
    {
        public UploadSummaryViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
            // Records in the shared model that the flow has reached the summary step.
            ModelData.CurrentState = DeductionsUploadModel.UploadFlowState.Summary;
        }

        /// <summary>
        /// A new Command is built on each read; the manager uploads and shows the result for the
        /// model passed in.
        /// </summary>
        public ICommand UploadCommand => new Command(async () => await DeductionUploadManager.UploadAndShowResult(ModelData));

        public override bool InitialiseData()
        {
            // Marked stale on every call so the rows are rebuilt from fresh counts instead of kept
            // from an earlier showing, since records may have been completed in one of the lists.
            DataStale = true;
            return base.InitialiseData();
        }

        protected override List<ListItemTemplateModel> GetListItems()
        {
            var financialYear = ModelData.FinancialYear;
            // The header is added first and stays even when no row follows it.
            var cells = new List<ListItemTemplateModel> { new ListItemTemplateModel { Title = "Review your records before you upload them", IsHeader = true, Template = ListItemTemplateModel.ItemTemplate.Header } };
            AddRow(cells, AppText.IncompleteExpenses, GeneralExpenseManager.Instance.CountIncompleteExpenses(financialYear), () => new UploadListItemsView<UploadIncompleteExpenseItemsViewModel>(AppText.IncompleteExpenses, context => new UploadIncompleteExpenseItemsViewModel(context, ModelData)));
            // The incomplete trips list shows those of every year.
            AddRow(cells, "Incomplete trips", TripManager.Instance.CountIncompleteTrips(0), () => new UploadIncompleteTripItemsView(ModelData));
            // Only the open logbooks of this financial year are counted.
            AddRow(cells, "Open logbooks", VehicleLogbookManager.Instance.GetOpenLogbooks(financialYear).Count(), () => new UploadIncompleteLogbookSummaryView(ModelData));
            // Income rows appear only for years that take business records: one row for incomplete
            // income, one for complete.
            if (DeductionYearsManager.ValidYearForBusinessRecords(financialYear))
            {
                AddIncomeRow(cells, AppText.IncompleteIncome, GeneralSummaryGroupType.Incomplete);
                AddIncomeRow(cells, AppText.Income, GeneralSummaryGroupType.Complete);
            }

            // The self-education row has no real count. 1 is passed so AddRow keeps it, and the
            // empty display value hides the number.
            if (DeductionUploadManager.HasValidWorkRelatedSelfEducationExpensesScreenItems(financialYear))
            {
                AddRow(cells, AppText.WorkRelatedSelfEducationExpenses, 1, () => new UploadListItemsView<UploadSelfEducationExpenseItemsViewModel>(AppText.WorkRelatedSelfEducationExpenses, context => new UploadSelfEducationExpenseItemsViewModel(context, ModelData)), string.Empty);
            }

            return cells;
        }

        /// <summary>
        /// The header row is always present, so the list is reported as existing even when no
        /// record row was added.
        /// </summary>
        protected override bool ListItemsExist() => true;

        /// <summary>
        /// The list page is given the same completion criteria that the count was taken with.
        /// </summary>
        private void AddIncomeRow(List<ListItemTemplateModel> cells, string title, GeneralSummaryGroupType completionCriteria) =>
            AddRow(cells, title, GeneralIncomeSummaryListViewModel.GetBusinessIncomeList(ModelData.FinancialYear, completionCriteria).Count(),
                () => new UploadListItemsView<UploadIncomeItemsViewModel>(title, context => new UploadIncomeItemsViewModel(context, ModelData) { CompletionCriteria = completionCriteria }));

        /// <summary>
        /// A row opening the list, when it has records; it shows how many unless a display value
        /// is given.
        /// </summary>
        private static void AddRow(List<ListItemTemplateModel> cells, string title, int count, Func<Page> createList, string displayValue = null)
        {
            // A count of zero or less leaves the row out.
            if (count > 0)
            {
                // createList runs on each tap, so every tap opens a new page built from the
                // current model.
                cells.Add(new ListItemTemplateModel { Title = title, DisplayValue = displayValue ?? count.ToString(), Tapped = async () => await AppNavigation.PushPage(createList()) });
            }
        }
    }
}

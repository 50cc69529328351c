/*
 * Builds the upload-flow list of business incomes for the model's financial year, filtered by
 * CompletionCriteria, as a header row carrying the title and GST-inclusive total followed by one
 * row per income. The sort key depends on the criteria: amount for complete incomes, transaction
 * date for incomplete ones, newest or largest first. Tapping a row opens the income editor modally
 * and hands it OnDataChanged as its data-changed callback. LoadModelData runs the base load and
 * then puts the flow into its Summary state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Income;
using PRIBEZA.App.Views.Deductions.Income;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class UploadIncomeItemsViewModel : BaseUploadListItemsViewModel<UploadIncomeItemsViewModel>
    {
        #region Properties

        /// <summary>
        /// Selects which income group the list shows; Incomplete also switches the header title and
        /// sorts by date instead of amount.
        /// </summary>
        public GeneralSummaryListItemModel.GeneralSummaryGroupType CompletionCriteria { get; set; } = GeneralSummaryListItemModel.GeneralSummaryGroupType.Complete;

        #endregion

        #region Constructors

        public UploadIncomeItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
        }

        public override void LoadModelData(DeductionsUploadModel modelData)
        {
            base.LoadModelData(modelData);

            // Runs after the base load, so the state is set on ModelData as it stands once the
            // base has handled the new data.
            ModelData.CurrentState = DeductionsUploadModel.UploadFlowState.Summary;
        }
        #endregion


        #region Methods

        protected override List<ListItemTemplateModel> GetListItems()
        {
            var title = CompletionCriteria == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete ? AppText.IncompleteIncome : AppText.Income;

            var cells = new List<ListItemTemplateModel>();

            // Typed as object so one delegate can hold either the nullable amount or the date key;
            // the default comparer ranks null lowest, so incomes without an amount land at the end
            // of the descending sort.
            Func<GeneralIncomeModel, object> orderBy = (i) => i.Amount;

            if (CompletionCriteria == GeneralSummaryListItemModel.GeneralSummaryGroupType.Incomplete)
            {
                orderBy = (i) => i.TransactionDate;
            }

            var orderBySortedIncomes = GeneralIncomeSummaryListViewModel.GetBusinessIncomeList(ModelData.FinancialYear, CompletionCriteria).OrderByDescending(orderBy);

            // Materialised once so the total and the rows share a single fetch and sort instead of
            // re-running the query.
            var sortedIncomes = orderBySortedIncomes.ToList();

            // Incomes without an Amount add nothing to the total but still get a row below; each
            // counted amount goes through CalculateIncomeAmountWithGst first.
            var total = sortedIncomes.Where(p => p.Amount.HasValue).Sum(p => CalculateIncomeAmountWithGst(p)).FormatCurrency();

            cells.Add(new ListItemTemplateModel
            {
                Title = title,
                DisplayValue = total,
                Template = ListItemTemplateModel.ItemTemplate.Header
            });

            // Rows follow the header in sorted order and are not indented.
            cells.AddRange(sortedIncomes.Select(item => GetCellFromIncome(item, false)));

            return cells;
        }

        /// <summary>
        /// Checks the income of the list's CompletionCriteria.
        /// </summary>
        protected override bool ListItemsExist()
        {
            // Only asks whether the group has any income, skipping the sort and GST work that
            // GetListItems does.
            return GeneralIncomeSummaryListViewModel.GetBusinessIncomeList(ModelData.FinancialYear, CompletionCriteria).Any();
        }

        /// <summary>
        /// The row shows the GST-inclusive amount, and its tap opens GeneralIncomeView for this
        /// income's PK with OnDataChanged as the callback.
        /// </summary>
        protected ListItemTemplateModel GetCellFromIncome(GeneralIncomeModel incomeModel, bool indent)
        {
            return new ListItemTemplateModel
            {
                Title = incomeModel.DisplayDate,
                DisplayValue = CalculateIncomeAmountWithGst(incomeModel).FormatUploadCellDisplayValueText(),
                Description = incomeModel.Description,
                Indent = indent,
                Template = ListItemTemplateModel.ItemTemplate.Income,
                Tapped = async () => { await AppNavigation.PushModal(new GeneralIncomeView(new GeneralIncomeListItemModel{ GeneralIncomeID = incomeModel.PK, DataChangedCompletionHandler = () => OnDataChanged()}), true); }
            };
        }
        #endregion
    }
}

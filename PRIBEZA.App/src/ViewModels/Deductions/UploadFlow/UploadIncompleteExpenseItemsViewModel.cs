/*
 * Lists the expenses flagged incomplete for the model's financial year, newest date first and
 * newest creation first within a date, under a header whose value is the sum of their claim
 * amounts. Failures while building a row or opening the editor are logged instead of thrown, so
 * one bad expense costs only its own row. Tapping a row opens the expense editor modally with
 * OnDataChanged as its callback. ListItemsExist uses a count query instead of loading the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.Views.Deductions.Expense;
using PRIBEZA.App.Models.Deductions.Upload;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    public class UploadIncompleteExpenseItemsViewModel : BaseUploadListItemsViewModel<UploadIncompleteExpenseItemsViewModel>
    {
        #region Constructors

        public UploadIncompleteExpenseItemsViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
        }

        public override void LoadModelData(DeductionsUploadModel modelData)
        {
            base.LoadModelData(modelData);

            // Set after the base load so the flow reports its Summary state once this list is
            // loaded.
            ModelData.CurrentState = DeductionsUploadModel.UploadFlowState.Summary;
        }
        #endregion
        #region Methods

        protected override List<ListItemTemplateModel> GetListItems()
        {
            var cells = new List<ListItemTemplateModel>();

            // Ties on Date are broken by CreatedDate, so same-day expenses show the most recently
            // created first.
            var incompleteExpenses = GeneralExpenseManager.Instance.GetIncompleteExpenses(ModelData.FinancialYear).OrderByDescending(e => e.Date).ThenByDescending(e => e.CreatedDate);

            var total = 0m;

            // The header is added before the loop, but its DisplayValue is filled in afterwards
            // through this same reference, once the total is known.
            var header = new ListItemTemplateModel
            {
                Title = AppText.IncompleteExpenses,
                IsHeader = true,
                Template = ListItemTemplateModel.ItemTemplate.Header
            };

            cells.Add(header);

            foreach (var expense in incompleteExpenses)
            {
                // An exception for one expense is logged and the loop moves on to the next.
                try
                {
                    // Expenses with no claim amount add nothing to the total but still get a row;
                    // for example, claims of 40.00, none and 10.50 give a header of 50.50.
                    if (expense.ClaimAmount.HasValue)
                    {
                        total += expense.ClaimAmount.Value;
                    }

                    cells.Add(new ListItemTemplateModel
                    {
                        Title = expense.Date.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay),
                        Description = expense.Description,
                        Id = expense.PK,
                        DisplayValue = expense.ClaimAmount.FormatUploadCellDisplayValueText(),
                        Tapped = async () =>
                        {
                            // The tap handler runs after GetListItems has returned, so its own try
                            // logs navigation errors here.
                            try
                            {
                                await AppNavigation.PushModal(new GeneralExpenseView(new GeneralExpenseListItemModel { GeneralExpenseID = expense.PK, DataChangedCompletionHandler = () => OnDataChanged() }), true);
                            }
                            catch (Exception ex)
                            {
                                Logging.LogError(ex);
                            }
                        }

                    });
                }
                catch (Exception e)
                {
                    Logging.LogError(e);
                }
            }
            // Set only after every expense has been added to the total.
            header.DisplayValue = total.FormatCurrency();

            return cells;
        }

        protected override bool ListItemsExist()
        {
            // Any count above zero makes the list count as having items.
            return GeneralExpenseManager.Instance.CountIncompleteExpenses(ModelData.FinancialYear) > 0;
        }
        #endregion
    }
}

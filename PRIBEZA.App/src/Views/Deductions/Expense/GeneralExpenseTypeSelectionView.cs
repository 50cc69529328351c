/*
 * Shows the deduction types as the first step of choosing an expense category, using a view model
 * built from the given selection model and list content with no header views.
 */
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Expense;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.Deductions.Expense
{
    /// <summary>
    /// The first step of the category picker: the deduction types.
    /// </summary>
    public class GeneralExpenseTypeSelectionView : BaseContentPage<GeneralExpenseTypeSelectionViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Expense Category";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralExpenseTypeSelectionView(GeneralExpenseTypeSelectionModel model)
        {
            Title = "Category";
            // The page keeps no state of its own; the selection model is handed on whole to the
            // view model.
            BindingContext = ViewModel = new GeneralExpenseTypeSelectionViewModel(model);
            Content = DeductionViews.ListItemsContent();
        }
    }
}

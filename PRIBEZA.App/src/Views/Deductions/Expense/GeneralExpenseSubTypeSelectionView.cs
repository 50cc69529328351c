/*
 * Second step of the expense category picker. The chosen type's model goes to the view model, and
 * the page shows that view model's ListItems.
 */
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Expense;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.Deductions.Expense
{
    /// <summary>
    /// The second step of the category picker: the sub-types of the chosen type.
    /// </summary>
    public class GeneralExpenseSubTypeSelectionView : BaseContentPage<GeneralExpenseSubTypeSelectionViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Expense Sub Category";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralExpenseSubTypeSelectionView(GeneralExpenseTypeSelectionModel model)
        {
            Title = "Sub-category";
            // Unlike the other pages here, the view model gets only the model and not the page's
            // AnalyticsContext.
            BindingContext = ViewModel = new GeneralExpenseSubTypeSelectionViewModel(model);
            // Has no header views, so the page body is the list alone.
            Content = DeductionViews.ListItemsContent();
        }
    }
}

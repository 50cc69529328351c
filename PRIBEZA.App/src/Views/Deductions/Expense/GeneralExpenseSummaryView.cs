/*
 * Shows the expense totals of a financial year for one client type, under a grouping picker and an
 * Add toolbar item. The page builds its controls once in the constructor and binds them to a
 * GeneralExpenseSummaryViewModel created there. Loading is left to the IDataInitialisation
 * members, which pass straight through to that view model.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Expense;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Expense
{
    /// <summary>
    /// The expense summary of the selected financial year, grouped by month or by category.
    /// </summary>
    public class GeneralExpenseSummaryView : BaseContentPage<GeneralExpenseSummaryViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Expense Summary";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralExpenseSummaryView(ClientType clientType)
        {
            // Sole traders see "Business expenses"; any other client type, such as Employee, sees
            // "Expenses".
            Title = clientType == ClientType.SoleTrader ? "Business expenses" : "Expenses";
            // The view model has to exist here, before the toolbar item and picker below read its
            // AddCommand and GroupByOptions.
            BindingContext = ViewModel = new GeneralExpenseSummaryViewModel(AnalyticsContext, clientType);
            ToolbarItems.Add(new ToolbarItem { Text = "Add", Command = ViewModel.AddCommand });

            var groupBy = new Picker { Title = "Group", ItemsSource = ViewModel.GroupByOptions };
            // The picker's selected index, a position in GroupByOptions, is bound to GroupByIndex,
            // so picking a grouping goes back to the view model.
            groupBy.SetBinding(Picker.SelectedIndexProperty, nameof(GeneralExpenseSummaryViewModel.GroupByIndex));
            Content = DeductionViews.ListItemsContent(
                DeductionViews.BoundLabel(nameof(GeneralExpenseSummaryViewModel.FinancialYearText)),
                DeductionViews.BoundLabel(nameof(GeneralExpenseSummaryViewModel.ExpenseTotal), FontAttributes.Bold),
                groupBy);
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

/*
 * Lists the expenses of one summary group. The group model goes to
 * GeneralExpenseSummaryListViewModel, and the page title comes from it. The page forwards
 * IDataInitialisation to that view model, so the list shown is its ListItems.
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
    /// The expenses of one summary group; tapping one opens it.
    /// </summary>
    public class GeneralExpenseSummaryListView : BaseContentPage<GeneralExpenseSummaryListViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Expense List";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralExpenseSummaryListView(GeneralSummaryListItemModel model)
        {
            BindingContext = ViewModel = new GeneralExpenseSummaryListViewModel(AnalyticsContext, model);
            // Set after the view model exists and read only once, so the title stays as it was at
            // construction.
            Title = ViewModel.ExpenseTypeTitle;
            // The list binds to ListItems with no header, so it updates as the view model changes
            // that collection.
            Content = DeductionViews.ListItemsContent();
        }

        /// <summary>
        /// These three members forward to the view model, which holds the loading state.
        /// </summary>
        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

/*
 * Lists the income records of one summary group, with a view model made from the group's list
 * item; data loading passes through to it by way of IDataInitialisation.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Income;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Income
{
    /// <summary>
    /// The income of one summary group; tapping one opens it.
    /// </summary>
    public class GeneralIncomeSummaryListView : BaseContentPage<GeneralIncomeSummaryListViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Income List";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralIncomeSummaryListView(GeneralSummaryListItemModel model)
        {
            BindingContext = ViewModel = new GeneralIncomeSummaryListViewModel(AnalyticsContext, model);
            // The title is read after the view model exists, since it comes from it. It is set
            // once, not bound, so later changes to IncomeTypeTitle don't reach the page.
            Title = ViewModel.IncomeTypeTitle;
            Content = DeductionViews.ListItemsContent();
        }

        /// <summary>
        /// DataStale and the overlay flag are the view model's own values.
        /// </summary>
        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

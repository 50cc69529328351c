/*
 * Shows the business income totals of the selected financial year under a header of the year and
 * the bold total, with an Add toolbar item that runs the view model's AddCommand. The view model
 * is built without a client type and loads through the IDataInitialisation members, which pass
 * straight through to it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Income;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Income
{
    /// <summary>
    /// The business income summary of the selected financial year, by month.
    /// </summary>
    public class GeneralIncomeSummaryView : BaseContentPage<GeneralIncomeSummaryViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Income Summary";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public GeneralIncomeSummaryView()
        {
            Title = "Income";
            BindingContext = ViewModel = new GeneralIncomeSummaryViewModel(AnalyticsContext);
            ToolbarItems.Add(new ToolbarItem { Text = "Add", Command = ViewModel.AddCommand });
            // Unlike the expense summary, the header has no grouping picker: only the year text
            // and the total.
            Content = DeductionViews.ListItemsContent(
                DeductionViews.BoundLabel(nameof(GeneralIncomeSummaryViewModel.FinancialYearText)),
                DeductionViews.BoundLabel(nameof(GeneralIncomeSummaryViewModel.IncomeTotal), FontAttributes.Bold));
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

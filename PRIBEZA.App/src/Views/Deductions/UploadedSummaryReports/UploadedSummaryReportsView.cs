/*
 * Shows the summary reports of past uploads through the shared list-items layout. DataStale,
 * WillDisplayLoadingOverlay and InitialiseDataAsync forward to the view model, so whatever
 * navigates here through IDataInitialisation drives the loading while the page itself holds no
 * data state.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Common;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadedSummaryReports;
using PRIBEZA.App.Views.Common;

namespace PRIBEZA.App.Views.Deductions.UploadedSummaryReports
{
    /// <summary>
    /// The summary reports of the uploads to the tax return.
    /// </summary>
    public class UploadedSummaryReportsView : BaseContentPage<UploadedSummaryReportsViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "myDeductions Uploaded Summary Reports";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadedSummaryReportsView()
        {
            Title = Values.SavedReports.UploadedSummaryReportsTitle;
            BindingContext = ViewModel = new UploadedSummaryReportsViewModel(AnalyticsContext);
            Content = DeductionViews.ListItemsContent();
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Passes retryCommand and options through unchanged and returns the view model's result as
        /// it is.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

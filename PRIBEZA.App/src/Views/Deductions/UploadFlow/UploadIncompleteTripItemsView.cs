/*
 * Shows the incomplete trips found before the upload, using the shared list-items layout from
 * DeductionViews. The view model is built from the upload model, then CreateView is called once
 * the binding context is in place.
 */
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// The incomplete trips, before the upload; tapping one opens it.
    /// </summary>
    public class UploadIncompleteTripItemsView : BaseUploadView<UploadIncompleteTripItemsViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Upload Incomplete Trips";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadIncompleteTripItemsView(DeductionsUploadModel modelData)
        {
            Title = "Incomplete trips";
            BindingContext = ViewModel = new UploadIncompleteTripItemsViewModel(AnalyticsContext, modelData);
            CreateView();
        }

        /// <summary>
        /// All layout comes from the shared builder, so this page has no trip-specific controls.
        /// </summary>
        protected override View CreateViewContent() => Deductions.DeductionViews.ListItemsContent();
    }
}

/*
 * Reuses the generic upload list page with a fixed title and a factory that captures modelData. It
 * adds an Upload button bound to UploadCommand beneath the review list.
 */
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// The records to review before the upload, and the upload button.
    /// </summary>
    public class UploadSummaryView : UploadListItemsView<UploadSummaryViewModel>
    {
        public UploadSummaryView(DeductionsUploadModel modelData)
            : base(AppText.UploadToTaxReturn, context => new UploadSummaryViewModel(context, modelData))
        {
        }

        /// <summary>
        /// The base content comes first, so the Upload button always sits after the list.
        /// </summary>
        protected override View CreateViewContent() =>
            new StackLayout { Children = { base.CreateViewContent(), DeductionViews.CommandButton("Upload", nameof(UploadSummaryViewModel.UploadCommand)) } };
    }
}

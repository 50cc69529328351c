/*
 * Shows a fixed privacy notice, built in code, before the records are uploaded. Its only control
 * is an Agree button bound to the view model's AgreeCommand. The view model is built from the
 * upload model, so agreeing can carry the flow forward with the same upload data.
 */
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// The privacy notice shown before the records are uploaded.
    /// </summary>
    public class UploadPrivacyView : BaseContentPage<UploadPrivacyViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Upload Privacy";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadPrivacyView(DeductionsUploadModel modelData)
        {
            Title = AppText.UploadToTaxReturn;
            BindingContext = ViewModel = new UploadPrivacyViewModel(AnalyticsContext, modelData);
            // Content order is bold heading, notice text, then Agree. The page has no decline
            // button of its own.
            Content = DeductionViews.FormContent(
                new Label { Text = "Privacy", FontAttributes = FontAttributes.Bold },
                new Label { Text = "Your records of the year are sent to the tax office and made available in your tax return, to you and your tax agent. They are used to prefill and check your tax return." },
                DeductionViews.CommandButton("Agree", nameof(UploadPrivacyViewModel.AgreeCommand)));
        }
    }
}

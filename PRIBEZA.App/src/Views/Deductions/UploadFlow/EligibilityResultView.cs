/*
 * Shows the eligibility result for one upload model. It builds its view model from the model data
 * and reports the financial year to analytics. When the return is already lodged, it puts a bound
 * alert and body text on the page before the base result view builds the rest.
 */
using PRIBEZA.App.Components;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// Eligibility result view for a <see cref="DeductionsUploadModel"/>.
    /// </summary>
    public sealed class EligibilityResultView : ResultView<EligibilityResultViewModel>
    {
        #region Properties

        public override string AnalyticsScreenName => "myDeductions Upload Eligibility Result";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        /// <summary>
        /// This dictionary is rebuilt on every read from the current model's FinancialYear, so it
        /// needs ViewModel to be set.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters =>
            new Dictionary<ParameterName, object>
            {
                { ParameterName.Period, $"{ViewModel.ModelData.FinancialYear.ToFinancialYearText(FinancialYearFormat.Short, false, true)} Financial Year" }
            };

        public override string HelpScreenName => "myDeductions Upload Eligibility Result";

        #endregion

        #region Constructors

        public EligibilityResultView(DeductionsUploadModel modelData)
        {
            Title = AppText.UploadToTaxReturn;
            // ViewModel must be assigned before CreateView, because CreateView reads
            // ViewModel.AlreadyLodged.
            BindingContext = ViewModel = new EligibilityResultViewModel(AnalyticsContext, modelData);
            CreateView();
        }

        #endregion

        #region Implementation

        /// <inheritdoc />
        protected override void CreateView()
        {
            // This is read once at build time, so a later change to AlreadyLodged does not add or
            // remove the alert and label.
            if (ViewModel.AlreadyLodged)
            {
                BackButton = BackButtonIcon.Auto;
                var alert = new InlineAlertComponent();
                alert.SetBinding(InlineAlertComponent.MessageProperty, nameof(ViewModel.AlertMessage), BindingMode.Default);
                ContentLayout.Children.Add(alert);
                var bodyLabel = new Label
                {
                    FontSize = BodyFontSize
                };
                bodyLabel.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.BodyText), BindingMode.OneWay);
                ContentLayout.Children.Add(bodyLabel);
            }

            // These children are added to ContentLayout before the base CreateView runs.
            base.CreateView();
        }

        #endregion
    }
}

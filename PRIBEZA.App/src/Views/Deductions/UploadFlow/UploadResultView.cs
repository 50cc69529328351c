/*
 * Builds the screen shown after deduction records are uploaded to a tax return. The constructor
 * stores the upload model, sets a new view model as the binding context and then builds the
 * layout. On appearing, the page runs the view model's report command and logs any exception
 * instead of letting it escape. When the upload succeeded, the layout shows either an inline alert
 * with bound body text (already lodged) or a tick, heading and year summary, and in both cases two
 * navigation cards follow. The analytics properties tag the screen with the financial year.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Components;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Views.Deductions.BackupShare;
using PRIBEZA.App.Views.Deductions.UploadedSummaryReports;
using ServiceUtilities = PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    public class UploadResultView : ResultView<UploadResultViewModel>
    {
        /// <summary>
        /// Kept so that CreateView can read the financial year. The constructor assigns it before
        /// CreateView runs.
        /// </summary>
        private DeductionsUploadModel _modelData;

        public override string AnalyticsScreenName => "myDeductions Upload Result";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        /// <summary>
        /// A new dictionary is built on every read, so the period text always comes from the view
        /// model's current model data, with " Financial Year" appended.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters =>
            new Dictionary<ParameterName, object>
            {
                {
                    ParameterName.Period,
                    $"{ViewModel.ModelData.FinancialYear.ToFinancialYearText(length: FinancialYearFormat.Short, includeRange: true)} Financial Year"
                }
            };

        public override string HelpScreenName => "myDeductions Upload Result";

        public UploadResultView(DeductionsUploadModel modelData)
        {
            Title = AppText.UploadToTaxReturn;
            // This must come before CreateView, because the not-yet-lodged branch reads
            // _modelData.FinancialYear and would fail on a null field.
            _modelData = modelData;

            // ViewModel has to be set before CreateView, which reads UploadWasSuccessful and
            // AlreadyLodged and binds labels against this binding context.
            BindingContext = ViewModel = new UploadResultViewModel(AnalyticsContext, modelData);
            CreateView();
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The null-conditional call skips a missing command. OnAppearing fires each time
                // the page appears, so returning to this page runs report generation again.
                ViewModel.GenerateReportCommand?.Execute(null);
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed, so a failure in report generation does
                // not stop the page from showing.
                ServiceUtilities.Logging.LogError(ex, false);
            }
        }

        protected override void CreateView()
        {
            // When the upload failed, nothing is added here and only the base CreateView runs.
            if (ViewModel.UploadWasSuccessful)
            {
                // This branch uses bindings rather than fixed text, so the alert and body text
                // follow the view model's AlertMessage and BodyText.
                if (ViewModel.AlreadyLodged)
                {
                    var alertLabel = new InlineAlertComponent();
                    alertLabel.SetBinding(InlineAlertComponent.MessageProperty, nameof(ViewModel.AlertMessage));

                    var bodyTextLabel = new Label
                    {
                        FontSize = ResourceUtilities.GetResourceValue<double>("Medium"),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap                        
                    };
                    // The body is bound to FormattedText, so BodyText can carry mixed styling
                    // instead of plain text.
                    bodyTextLabel.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.BodyText));

                    ContentLayout.Children.Add(alertLabel);
                    ContentLayout.Children.Add(bodyTextLabel);
                }
                else
                {
                    var tickView = new FFImageLoading.Svg.Forms.SvgCachedImage
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HeightRequest = 100,
                        WidthRequest = 100,
                        Source = ResourceUtilities.GetResourceValue<string>("SuccessTickImage")
                    };

                    var uploadLabel = new Label
                    {
                        Style = Heading3LabelStyle,
                        FontSize = ResourceUtilities.GetResourceValue<double>("Title"),
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalTextAlignment = TextAlignment.Center,
                        Text = "Records successfully uploaded"
                    };

                    // The summary is built from three spans, and only the middle span, which holds
                    // the short year range, is bold.
                    var summaryLabel = new Label
                    {
                        FontSize = ResourceUtilities.GetResourceValue<double>("Medium"),
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FormattedText = new FormattedString
                        {
                            Spans =
                        {
                            new Span { Text = "Your " },
                            new Span { Text = $"{_modelData.FinancialYear.ToFinancialYearText(length: FinancialYearFormat.Short, includeRange: true)} financial year", FontAttributes = FontAttributes.Bold },
                            new Span { Text = " records will now be available in your tax return for you or your tax agent to review." }
                        },
                        },
                        TextColor = Color.FromHex("#333333")
                    };

                    ContentLayout.Children.Add(tickView);
                    ContentLayout.Children.Add(uploadLabel);
                    ContentLayout.Children.Add(summaryLabel);
                }

                // Both cards share NavigateCommand, and each passes its own target page type.
                // These cards are added after either branch's content, so they appear below it.
                var uploadSummaryCardView = CreateCard(
                    imageUrl: ResourceUtilities.GetResourceValue<string>("DocumentsSingleImage"),
                    title: "Uploaded summaries",
                    message: "A copy of your uploaded summaries can be found in myDeductions settings.",
                    buttonText: "View",
                    navigateTo: typeof(UploadedSummaryReportsView),
                    navigateCommand: ViewModel.NavigateCommand);

                var stillKeepRecordsCardView = CreateCard(
                    imageUrl: ResourceUtilities.GetResourceValue<string>("FolderOpenImage"),
                    title: "You still need to keep a copy of records",
                    message: "Records like photos of receipts that support the deductions you claim on your tax return still need to be kept. It is strongly recommended that you back up your records now.",
                    buttonText: "Back up",
                    navigateTo: typeof(BackupView),
                    navigateCommand: ViewModel.NavigateCommand);

                ContentLayout.Children.Add(uploadSummaryCardView);
                ContentLayout.Children.Add(stillKeepRecordsCardView);
            }

            // This runs whether or not the upload succeeded, after the branch above has added its
            // children.
            base.CreateView();
        }
    }
}

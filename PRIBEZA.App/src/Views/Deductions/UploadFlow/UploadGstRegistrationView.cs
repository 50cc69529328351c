/*
 * Builds the upload step that asks when in the year the business was registered for GST, entirely
 * in code. A picker chooses one of the view model's options, and a section of start and end date
 * pickers, one row per date range, shows only while the view model reports part of the year. The
 * view model is created first because the picker options and the date ranges are read straight
 * from it rather than bound. An error label and a Next button close the form.
 */
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Resx;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using PRIBEZA.App.ViewModels.ListItems;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// When the business was registered for GST in the year being uploaded.
    /// </summary>
    public class UploadGstRegistrationView : BaseContentPage<UploadGstRegistrationViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Upload GST Registration";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadGstRegistrationView(DeductionsUploadModel modelData)
        {
            Title = AppText.UploadToTaxReturn;
            BindingContext = ViewModel = new UploadGstRegistrationViewModel(AnalyticsContext, modelData);

            // ItemsSource is assigned once, not bound, so assigning a new list to GstOptions later
            // would not reach the picker.
            var option = new Picker { Title = "Registered for GST", ItemsSource = ViewModel.GstOptions };
            option.SetBinding(Picker.SelectedIndexProperty, nameof(UploadGstRegistrationViewModel.SelectedGstOptionIndex));
            var ranges = new StackLayout();
            BindableLayout.SetItemTemplate(ranges, new DataTemplate(() =>
            {
                var start = new DatePicker();
                // The path reaches the Value inside StartDate, so the picker reads and writes that
                // inner value rather than replacing StartDate.
                start.SetBinding(DatePicker.DateProperty, $"{nameof(DateRangeListItemViewModel.StartDate)}.Value");
                var end = new DatePicker();
                end.SetBinding(DatePicker.DateProperty, $"{nameof(DateRangeListItemViewModel.EndDate)}.Value");
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { start, end } };
            }));
            // The items source is set once to this collection, so Add period must add to the same
            // collection for a new row to appear.
            BindableLayout.SetItemsSource(ranges, ViewModel.DateRanges);
            var period = new StackLayout { Children = { ranges, DeductionViews.CommandButton("Add period", nameof(UploadGstRegistrationViewModel.AddDateRangeCommand)) } };
            // Hides both the date rows and the Add period button together unless IsPartOfTheYear
            // is true.
            period.SetBinding(IsVisibleProperty, nameof(UploadGstRegistrationViewModel.IsPartOfTheYear));

            Content = DeductionViews.FormContent(
                new Label { Text = "When was your business registered for GST in this financial year?" },
                option,
                period,
                DeductionViews.BoundLabel(nameof(UploadGstRegistrationViewModel.ErrorMessage)),
                DeductionViews.CommandButton("Next", nameof(UploadGstRegistrationViewModel.NextCommand)));
        }
    }
}

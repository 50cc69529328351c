/*
 * Lists the year's open logbooks as buttons, each labelled with the date its logbook started.
 * Pressing a button runs that item's own Tapped action, so the view never decides what happens
 * itself. The view model is built from the upload model before CreateView is called, and the list
 * takes its items through a binding to the view model's VehicleLogbooks.
 */
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// The year's open logbooks, before the upload; tapping one closes it.
    /// </summary>
    public class UploadIncompleteLogbookSummaryView : BaseUploadView<UploadIncompleteLogbookSummaryViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Upload Open Logbooks";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadIncompleteLogbookSummaryView(DeductionsUploadModel modelData)
        {
            Title = "Open logbooks";
            BindingContext = ViewModel = new UploadIncompleteLogbookSummaryViewModel(AnalyticsContext, modelData);
            // Runs after BindingContext is set, so the content built here binds to the new view
            // model.
            CreateView();
        }

        protected override View CreateViewContent()
        {
            var logbooks = new StackLayout();
            BindableLayout.SetItemTemplate(logbooks, new DataTemplate(() =>
            {
                var logbook = new Button();
                // The format gives a two-digit day, the full month name and a four-digit year
                // after the fixed prefix.
                logbook.SetBinding(Button.TextProperty, new Binding($"{nameof(VehicleLogbookListItemModel.LogbookModel)}.{nameof(VehicleLogbookModel.LogbookStartDate)}", stringFormat: "Logbook started {0:dd MMMM yyyy}"));
                // Each null-conditional step lets a click do nothing when the sender is not a
                // Button, its context is not a logbook item, or Tapped is null.
                logbook.Clicked += (sender, e) => ((sender as Button)?.BindingContext as VehicleLogbookListItemModel)?.Tapped?.Invoke();
                return logbook;
            }));
            // This is bound by property name, unlike a one-time assignment, so a new
            // VehicleLogbooks value raised by the view model refreshes the list.
            logbooks.SetBinding(BindableLayout.ItemsSourceProperty, nameof(UploadIncompleteLogbookSummaryViewModel.VehicleLogbooks));
            return Deductions.DeductionViews.FormContent(new Label { Text = "Close these logbooks to upload their trips." }, logbooks);
        }
    }
}

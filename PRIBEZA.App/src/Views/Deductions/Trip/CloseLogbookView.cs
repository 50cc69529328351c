/*
 * Shows the closing form for one vehicle logbook, bound to a CloseLogbookViewModel that is also
 * given the page's AnnounceFieldValidationErrors. The buttons run the view model's save, delete
 * and cancel commands. Both the back button and the platform back key go through
 * HandleLeaveRecord.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// Closes a vehicle's open logbook with its end date and odometer reading, or deletes it.
    /// </summary>
    public class CloseLogbookView : BaseContentPage<CloseLogbookViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Close Logbook";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public CloseLogbookView(VehicleLogbookListItemModel model)
        {
            Title = "Close logbook";
            BindingContext = ViewModel = new CloseLogbookViewModel(AnalyticsContext, AnnounceFieldValidationErrors, model);

            Content = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(CloseLogbookViewModel.VehicleName), FontAttributes.Bold),
                DeductionViews.DateField("End date", nameof(CloseLogbookViewModel.CloseLogbookDate)),
                DeductionViews.EntryField("Odometer at end", nameof(CloseLogbookViewModel.CloseOdometerReading), Keyboard.Numeric),
                DeductionViews.CommandButton("Close logbook", nameof(CloseLogbookViewModel.SaveCommand)),
                DeductionViews.CommandButton("Delete logbook", nameof(CloseLogbookViewModel.DeleteCommand)),
                DeductionViews.CommandButton("Cancel", nameof(CloseLogbookViewModel.CancelCommand)));
        }

        /// <summary>
        /// The fields are checked as they change only once the page is showing.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is set after base.OnAppearing, so the checks stay off while the page is built
            // and first bound.
            ViewModel.IsNotFirstLoad = true;
        }

        /// <summary>
        /// Leaving is decided by HandleLeaveRecord, not by the navigation stack.
        /// </summary>
        public override Task OnBack() => ViewModel.HandleLeaveRecord();

        protected override bool OnBackButtonPressed()
        {
            OnBack();
            // Returning true stops the platform from popping the page itself; OnBack's task is
            // started but not awaited.
            return true;
        }
    }
}

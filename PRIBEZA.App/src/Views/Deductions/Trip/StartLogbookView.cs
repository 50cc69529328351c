/*
 * Lays out the start logbook form over a StartLogbookViewModel. That view model receives the list
 * item model and the page's AnnounceFieldValidationErrors. A picker bound to LogbookTypes and
 * SelectedLogbookType sits above two panels, one for a new logbook and one for an existing one,
 * each shown by its own flag. The purchase panel and the 1 July odometer panel are children of the
 * new logbook panel, so they can appear only while it does. Back presses go through
 * HandleLeaveRecord.
 */
using System.Threading.Tasks;
using PRIBEZA.App.Converters;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Trip;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Trip
{
    /// <summary>
    /// Starts a vehicle's logbook: a new one from its start date and odometer readings, or the
    /// dates and use percentages of a logbook kept elsewhere.
    /// </summary>
    public class StartLogbookView : BaseContentPage<StartLogbookViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Start Logbook";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public StartLogbookView(VehicleLogbookListItemModel model)
        {
            Title = "Start logbook";
            BindingContext = ViewModel = new StartLogbookViewModel(AnalyticsContext, AnnounceFieldValidationErrors, model);

            var logbookType = new Picker { Title = "Logbook" };
            logbookType.SetBinding(Picker.ItemsSourceProperty, nameof(StartLogbookViewModel.LogbookTypes));
            // SelectedItem is bound, not SelectedIndex, so the view model works with the chosen
            // logbook type object itself.
            logbookType.SetBinding(Picker.SelectedItemProperty, nameof(StartLogbookViewModel.SelectedLogbookType));

            // Built before newPanel, which takes it as a child. Even when
            // DisplayNewPurchaseFieldPanel is true, this panel stays hidden while
            // DisplayNewLogbookPanel is false.
            var purchasePanel = Panel(nameof(StartLogbookViewModel.DisplayNewPurchaseFieldPanel),
                DeductionViews.DateField("Purchase date", nameof(StartLogbookViewModel.NewLogbookPurchaseDate)),
                DeductionViews.EntryField("Odometer at purchase", nameof(StartLogbookViewModel.NewLogbookPurchaseOdometerField), Keyboard.Numeric),
                VisibleWhen(new Label { Text = "Trips were recorded before this purchase date" }, nameof(StartLogbookViewModel.TripsFoundPriorToPurchase)));
            var financialYearPanel = Panel(nameof(StartLogbookViewModel.DisplayNewLogbookFinanicalYearReadingPanel),
                DeductionViews.EntryField("Odometer at 1 July", nameof(StartLogbookViewModel.NewLogbookFinancialYearOdometerField), Keyboard.Numeric));
            var newPanel = Panel(nameof(StartLogbookViewModel.DisplayNewLogbookPanel),
                DeductionViews.DateField("Start date", nameof(StartLogbookViewModel.NewLogbookStartDate)),
                DeductionViews.EntryField("Odometer at start", nameof(StartLogbookViewModel.NewLogbookOdometerReading), Keyboard.Numeric),
                DeductionViews.SwitchRow("Bought this financial year", nameof(StartLogbookViewModel.IsPurchasedThisFinancialYearSwitch)),
                purchasePanel, financialYearPanel);
            // Of the three percentage entries, the work and self-education entries share
            // DisplayEmployeeField, and the business entry follows DisplayBusinessField. Each flag
            // is checked separately, so all three can show at once.
            var existingPanel = Panel(nameof(StartLogbookViewModel.DisplayExistingLogbookPanel),
                DeductionViews.DateField("Start date", nameof(StartLogbookViewModel.ExistingLogbookStartDate)),
                DeductionViews.DateField("End date", nameof(StartLogbookViewModel.ExistingLogbookEndDate)),
                VisibleWhen(DeductionViews.EntryField("Work use %", nameof(StartLogbookViewModel.WorkUsePercentage), Keyboard.Numeric), nameof(StartLogbookViewModel.DisplayEmployeeField)),
                VisibleWhen(DeductionViews.EntryField("Self-education use %", nameof(StartLogbookViewModel.SelfEducationPercentage), Keyboard.Numeric), nameof(StartLogbookViewModel.DisplayEmployeeField)),
                VisibleWhen(DeductionViews.EntryField("Business use %", nameof(StartLogbookViewModel.BusinessPercentage), Keyboard.Numeric), nameof(StartLogbookViewModel.DisplayBusinessField)));
            var validTrips = DeductionViews.BoundLabel(nameof(StartLogbookViewModel.ValidTripDetails));
            // The trip details label binds its text and its visibility to the same path, with
            // visibility passed through NotNullOrWhiteSpaceConverter.
            validTrips.SetBinding(IsVisibleProperty, nameof(StartLogbookViewModel.ValidTripDetails), converter: new NotNullOrWhiteSpaceConverter());

            Content = DeductionViews.FormContent(
                DeductionViews.BoundLabel(nameof(StartLogbookViewModel.VehicleName), FontAttributes.Bold),
                logbookType,
                DeductionViews.BoundLabel(nameof(StartLogbookViewModel.ErrorMessageLogbookType)),
                newPanel, existingPanel, validTrips,
                DeductionViews.CommandButton("Save", nameof(StartLogbookViewModel.SaveCommand)),
                DeductionViews.CommandButton("Cancel", nameof(StartLogbookViewModel.CancelCommand)));
        }

        /// <summary>
        /// Returns HandleLeaveRecord's task, so leaving the page is decided by the view model.
        /// </summary>
        public override Task OnBack() => ViewModel.HandleLeaveRecord();

        protected override bool OnBackButtonPressed()
        {
            // OnBack's task is not awaited, and returning true stops the platform from popping the
            // page itself.
            OnBack();
            return true;
        }

        /// <summary>
        /// Adds the views to a StackLayout with spacing 12, in the order given, and binds the
        /// layout's visibility to isVisiblePath. Passing no views gives an empty panel that still
        /// has the binding.
        /// </summary>
        private static View Panel(string isVisiblePath, params View[] views)
        {
            var panel = new StackLayout { Spacing = 12 };
            foreach (var view in views)
            {
                panel.Children.Add(view);
            }

            return VisibleWhen(panel, isVisiblePath);
        }

        /// <summary>
        /// Returns the same view it was given, so the call can sit inline in a children list.
        /// Calling it twice on one view replaces the earlier IsVisible binding.
        /// </summary>
        private static View VisibleWhen(View view, string path)
        {
            view.SetBinding(IsVisibleProperty, path);
            return view;
        }
    }
}

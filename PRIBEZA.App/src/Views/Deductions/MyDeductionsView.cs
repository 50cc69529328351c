/*
 * Builds the myDeductions home page, bound to a MyDeductionsViewModel: a financial year picker, an
 * uploaded notice, a reminders button, the employee and business cards of totals, and an add
 * button. Tapping a total sends that screen's name to NavigateSummaryCommand. The add button is
 * the page's own: it asks what to add and opens the form itself. The expense and income forms
 * opened this way get OnRecordChanged, which marks the data stale and pops the current page.
 * OnboardingRequired lets navigation send the user to onboarding or setup before this page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions;
using PRIBEZA.App.Views.Common;
using PRIBEZA.App.Views.Deductions.Expense;
using PRIBEZA.App.Views.Deductions.Income;
using PRIBEZA.App.Views.Deductions.Trip;
using Xamarin.Forms;
using static PRIBEZA.App.ViewModels.Deductions.MyDeductionsViewModel;

namespace PRIBEZA.App.Views.Deductions
{
    /// <summary>
    /// The myDeductions home: the totals of the selected financial year for employee and general
    /// records and for the business, each opening its summary, and the button that adds a record.
    /// </summary>
    public class MyDeductionsView : BaseContentPage<MyDeductionsViewModel>, IDataInitialisation, INavigationPrerequisite
    {
        /// <summary>
        /// This is static so it can be read without an instance; the constructor uses it as the
        /// Title.
        /// </summary>
        public static string PageTitle => "myDeductions";

        public override string AnalyticsScreenName => "myDeductions";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public MyDeductionsView()
        {
            Title = PageTitle;
            // The view model must exist before the handler and toolbar items below read it.
            BindingContext = ViewModel = new MyDeductionsViewModel(AnalyticsContext);
            // Set before the first load, which attaches it to the latest incomplete trip: saving
            // that trip closes its page and reloads the totals.
            ViewModel.DataChangedCompletionHandler = OnRecordChanged;

            ToolbarItems.Add(new ToolbarItem { Text = "Back up", Command = ViewModel.BackupCommand });
            ToolbarItems.Add(new ToolbarItem { Text = "Settings", Command = ViewModel.SettingsCommand });
            // The lambda reads ViewModel.FinancialYear when tapped, so the upload uses the year
            // selected at that moment, not the one selected when the page was built.
            ToolbarItems.Add(new ToolbarItem { Text = "Upload", Command = new Command(async () => await Managers.Deductions.Upload.DeductionUploadManager.StartUpload(ViewModel.FinancialYear)) });

            var year = new Picker { Title = "Financial year" };
            year.SetBinding(Picker.ItemsSourceProperty, nameof(MyDeductionsViewModel.FinancialYearItems));
            // Items come from FinancialYearItems, and picking one is written back to
            // FinancialYearFilter.
            year.SetBinding(Picker.SelectedItemProperty, nameof(MyDeductionsViewModel.FinancialYearFilter));

            var uploaded = new Label { Text = "Records for this year have been uploaded to your tax return" };
            uploaded.SetBinding(IsVisibleProperty, nameof(MyDeductionsViewModel.HasUploadedForFY));

            var reminders = new Button();
            // With a ReminderCount of 3 the button reads "Reminders (3)". It shows only while
            // HasReminders is set.
            reminders.SetBinding(Button.TextProperty, nameof(MyDeductionsViewModel.ReminderCount), stringFormat: "Reminders ({0})");
            reminders.SetBinding(Button.CommandProperty, nameof(MyDeductionsViewModel.NavigateToRemindersCommand));
            reminders.SetBinding(IsVisibleProperty, nameof(MyDeductionsViewModel.HasReminders));

            // The employee card shows while IsEmployeeGeneralSummaryVisible is set. Its trip row
            // has its own flag, IsEmployeeTravelledVisible, so the card can show expenses without
            // trips.
            var employeeCard = Card(nameof(MyDeductionsViewModel.IsEmployeeGeneralSummaryVisible), nameof(MyDeductionsViewModel.EmployeeGeneralSummaryLabel),
                SummaryRow(nameof(MyDeductionsViewModel.ExpensesSummaryDescription), nameof(MyDeductionsViewModel.EmployeeGeneralExpenseSummary),
                    nameof(MyDeductionsViewModel.NumberOfIncompleteEmployeeGeneralExpense), NavigateToScreenType.ViewExpenses),
                SummaryRow(nameof(MyDeductionsViewModel.EmployeeTripSummaryDescription), nameof(MyDeductionsViewModel.EmployeeTripSummary),
                    nameof(MyDeductionsViewModel.NumberOfIncompleteEmployeeTrips), NavigateToScreenType.ViewTrips, nameof(MyDeductionsViewModel.IsEmployeeTravelledVisible)));

            // The business card's three rows have no visibility flags of their own; they show
            // whenever IsSoleTraderSummaryVisible shows the card.
            var businessCard = Card(nameof(MyDeductionsViewModel.IsSoleTraderSummaryVisible), nameof(MyDeductionsViewModel.CompanyText),
                SummaryRow(nameof(MyDeductionsViewModel.SoleTraderExpensesSummaryDescription), nameof(MyDeductionsViewModel.SoleTraderExpenseSummary),
                    nameof(MyDeductionsViewModel.NumberOfIncompleteSoleTraderExpense), NavigateToScreenType.ViewSoleTraderExpenses),
                SummaryRow(nameof(MyDeductionsViewModel.IncomeSummaryDescription), nameof(MyDeductionsViewModel.IncomeSummary),
                    nameof(MyDeductionsViewModel.NumberOfIncompleteIncome), NavigateToScreenType.ViewIncome),
                SummaryRow(nameof(MyDeductionsViewModel.SoleTraderTripSummaryDescription), nameof(MyDeductionsViewModel.SoleTraderTripSummary),
                    nameof(MyDeductionsViewModel.NumberOfIncompleteSoleTraderTrips), NavigateToScreenType.ViewSoleTraderTrips));

            // The text and padding come from bindings, but the command is the page's own
            // AddRecord, not a view model command.
            var add = new Button { Command = new Command(async () => await AddRecord()) };
            add.SetBinding(Button.TextProperty, nameof(MyDeductionsViewModel.AddNewLabel));
            add.SetBinding(Button.PaddingProperty, nameof(MyDeductionsViewModel.ActionButtonInnerPadding));

            Content = DeductionViews.FormContent(year, uploaded, reminders, employeeCard, businessCard, add);
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);

        /// <summary>
        /// Opens onboarding or the profile set-up instead of this page when they are due. A page
        /// opened from a modal menu dismisses it first.
        /// </summary>
        public Task<bool> OnboardingRequired() =>
            ViewModel.OnboardingRequired(AnalyticsScreenTimer, AppNavigation.GetRootNavigationPage().Navigation.ModalStack.Count > 0);

        /// <summary>
        /// This is async void so it can await the warnings, which run only after base.OnAppearing.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.DisplayWarningMessages();
        }

        /// <summary>
        /// A card of totals, shown while its visibility flag is set, under its bound heading.
        /// </summary>
        private static View Card(string isVisiblePath, string headingPath, params View[] rows)
        {
            // The bold heading is the first child, and the rows follow it in the order given.
            var card = new StackLayout { Spacing = 6, Children = { DeductionViews.BoundLabel(headingPath, FontAttributes.Bold) } };
            foreach (var row in rows)
            {
                card.Children.Add(row);
            }

            // Hiding the card hides its heading and all its rows together.
            card.SetBinding(IsVisibleProperty, isVisiblePath);
            return card;
        }

        /// <summary>
        /// One total with its incomplete count; tapping it opens the summary it stands for.
        /// </summary>
        private View SummaryRow(string descriptionPath, string totalPath, string incompletePath, NavigateToScreenType screen, string isVisiblePath = null)
        {
            var incomplete = new Label();
            // A bound count of 2 reads "2 incomplete".
            incomplete.SetBinding(Label.TextProperty, incompletePath, stringFormat: "{0} incomplete");
            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { DeductionViews.BoundLabel(descriptionPath), DeductionViews.BoundLabel(totalPath, FontAttributes.Bold), incomplete }
            };
            // The parameter is the enum name as a string, so ViewExpenses reaches
            // NavigateSummaryCommand as "ViewExpenses".
            var tap = new TapGestureRecognizer { CommandParameter = screen.ToString() };
            // The command is bound, not read here, so it resolves against the binding context the
            // row inherits from the page, which is the view model.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MyDeductionsViewModel.NavigateSummaryCommand));
            row.GestureRecognizers.Add(tap);
            // Only rows given a flag get this extra binding; any other row follows its card's
            // visibility alone.
            if (isVisiblePath != null)
            {
                row.SetBinding(IsVisibleProperty, isVisiblePath);
            }

            return row;
        }

        /// <summary>
        /// Adds a record. A profile with only general records adds an expense at once; others
        /// choose what to add. A trip goes on with the trip being tracked or the latest incomplete
        /// trip when there is one, otherwise with the vehicles.
        /// </summary>
        private async Task AddRecord()
        {
            // This default stands when IsSoleTraderOrEmployee is false, and no sheet is shown
            // then.
            var choice = NavigateToScreenType.AddExpense;
            if (ViewModel.IsSoleTraderOrEmployee)
            {
                // Sole traders get Income as a third choice; everyone else gets Expense and Trip
                // only.
                var options = ViewModel.IsSoleTrader ? new[] { "Expense", "Trip", "Income" } : new[] { "Expense", "Trip" };
                var answer = await DisplayActionSheet(ViewModel.AddNewLabel, "Cancel", null, options);
                // The sheet returns the tapped text, so "Trip" with HasIncompleteTrip set becomes
                // AddIncompleteTrip. "Cancel" or any other value becomes NoNavigation, which no
                // case below handles, so nothing opens.
                choice = answer == "Trip" ? (ViewModel.HasIncompleteTrip ? NavigateToScreenType.AddIncompleteTrip : NavigateToScreenType.AddTrip)
                    : answer == "Income" ? NavigateToScreenType.AddIncomeExpense
                    : answer == "Expense" ? NavigateToScreenType.AddExpense
                    : NavigateToScreenType.NoNavigation;
            }

            switch (choice)
            {
                case NavigateToScreenType.AddExpense:
                    // The client type is Employee whenever IsEmployee is set or IsSoleTrader is
                    // not, so only a sole trader who isn't also an employee adds a business
                    // expense.
                    await AppNavigation.PushModal(new GeneralExpenseView(new GeneralExpenseListItemModel
                    {
                        ClientType = ViewModel.IsEmployee || !ViewModel.IsSoleTrader ? ClientType.Employee : ClientType.SoleTrader,
                        DataChangedCompletionHandler = OnRecordChanged
                    }));
                    break;
                case NavigateToScreenType.AddIncomeExpense:
                    // The income form gets the handler but no client type.
                    await AppNavigation.PushModal(new GeneralIncomeView(new GeneralIncomeListItemModel { DataChangedCompletionHandler = OnRecordChanged }));
                    break;
                // This guarded case is tried before the plain AddIncompleteTrip case. While
                // location updates are arriving, the tracking page opens for the vehicle stored in
                // GPSTrackingVehicle.
                case NavigateToScreenType.AddIncompleteTrip when ServiceUtilities.Location.IsReceivingLocationUpdates:
                    await AppNavigation.PushPage(new GPSTrackingView(new TripModel { VehicleId = Configuration.Settings.GPSTrackingVehicle }));
                    break;
                case NavigateToScreenType.AddIncompleteTrip:
                    // Otherwise the latest incomplete trip from the view model is opened through
                    // DeductionUtility.
                    await DeductionUtility.NavigateToTrip(ViewModel.LatestIncompleteTrip);
                    break;
                case NavigateToScreenType.AddTrip:
                    // A new trip starts from the vehicle list.
                    await AppNavigation.PushPage(new VehicleView());
                    break;
            }
        }

        /// <summary>
        /// A record added or opened from here was saved: its page closes and the totals reload.
        /// </summary>
        private async void OnRecordChanged()
        {
            // The flag is set before the pop, so DataStale already reads true by the time this
            // page is back on top.
            ViewModel.DataStale = true;
            await AppNavigation.PopCurrentPage();
        }
    }
}

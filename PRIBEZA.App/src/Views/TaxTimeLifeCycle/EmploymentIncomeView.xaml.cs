/*
 * Code-built Xamarin.Forms page for employment income in the tax time lifecycle. It reports
 * analytics names and the financial-year period, and hands data loading and staleness to its
 * EmploymentIncomeViewModel. It also builds a row template in code whose styles come from page
 * resources first, then application resources.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Models.TaxTimeLifecycle;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    /// <summary>
    /// This is the EmploymentIncomeView page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmploymentIncomeView : BaseContentPage<EmploymentIncomeViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Employment Income";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        /// <summary>
        /// Built again on each read, so the period always follows the view model's current
        /// FinancialYearText, with " Financial Year" added after it.
        /// </summary>
        public override Dictionary<ParameterName, object> AnalyticsExtraParameters => new Dictionary<ParameterName, object>
        {
            { ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year" }
        };

        /// <summary>
        /// The lists the prefill summary already holds are shown without fetching them again;
        /// what this page fetches goes back through dataChangedHandler.
        /// </summary>
        public EmploymentIncomeView(
            int financialYear,
            List<GetPaySumRecListResponseModel.PayrollSummaryRecordModel> payrollSummaries,
            List<IITRPrefillSummaryResponseModel.PrefillDataListViewModel> prefillData,
            System.Action<PrefillSummaryData> dataChangedHandler)
        {
            // Runs before the view model is created, so the XAML elements exist when
            // BindingContext is set.
            InitializeComponent();
            // One instance is both BindingContext and ViewModel, so XAML bindings and the
            // forwarding members below see the same state.
            BindingContext = ViewModel = new EmploymentIncomeViewModel(AnalyticsContext, financialYear, payrollSummaries, prefillData, dataChangedHandler);
            Title = ViewModel.PageTitle;
        }

        /// <summary>
        /// Staleness and overlay flags are read straight from the view model and are never cached
        /// here.
        /// </summary>
        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            // The view model's task is returned without awaiting, so its result and any exception
            // reach the caller unchanged.
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        /// <summary>
        /// Builds the template for an income statement row: a status colour bar beside the statement name and status text.
        /// </summary>
        private DataTemplate CreateIncomeStatementTemplate()
        {
            // The factory runs once for each displayed row, so each row gets its own grid, bar and
            // labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnSpacing = 0
                };
                // The row grid is taken out of the accessibility tree.
                AutomationProperties.SetIsInAccessibleTree(grid, false);
                // A fixed 8-unit column holds the colour bar, and the star column gives all
                // remaining width to the text.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var statusBar = new ContentView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Bindings are string paths resolved against each row's item, so a renamed
                // property leaves the bar at its default colour.
                statusBar.SetBinding(VisualElement.BackgroundColorProperty, "TransactionStatusColor");
                grid.Children.Add(statusBar, 0, 0);

                var textLayout = new StackLayout
                {
                    Padding = new Thickness(14, 0, 16, 15)
                };

                var nameLabel = new Label
                {
                    Style = FindStyle("Heading4LabelStyle"),
                    Padding = new Thickness(0, 10, 0, 0)
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                textLayout.Children.Add(nameLabel);

                var statusLabel = new Label
                {
                    Style = FindStyle("ReadinessLabelStyle")
                };
                statusLabel.SetBinding(Label.TextProperty, "StatusText");
                textLayout.Children.Add(statusLabel);

                grid.Children.Add(textLayout, 1, 0);

                return grid;
            });
        }

        private Style FindStyle(string key)
        {
            // Page-level resources take priority over application-wide ones for the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            // A value that is not a Style gives null, as does a missing Application.Current. A key
            // missing from the application dictionary makes the indexer throw.
            return Application.Current?.Resources[key] as Style;
        }
    }
}

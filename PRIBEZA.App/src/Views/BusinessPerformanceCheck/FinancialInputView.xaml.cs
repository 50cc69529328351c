using System.Threading.Tasks;
using PRIBEZA.App.Models.BusinessPerformanceCheck;
using PRIBEZA.App.Models.Rates;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    /// <summary>
    /// The figures of one business: months of data, income, debt repayments and the optional
    /// expenses, assets and liabilities; Calculate shows the result. The figures are kept on leaving.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinancialInputView
    {
        public static string PageTitle => "Business performance check";

        public override string AnalyticsScreenName => "Business Performance Check Details";

        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;

        public override string HelpScreenName => "Business Performance Check Details";

        /// <summary>
        /// Starts new figures for the business.
        /// </summary>
        public FinancialInputView(BusinessCode businessCode)
        {
            InitializeComponent();
            BindingContext = ViewModel = new FinancialInputViewModel(AnalyticsContext, AnnounceFieldValidationErrors, businessCode);
            Title = PageTitle;
        }

        /// <summary>
        /// Resumes kept figures.
        /// </summary>
        public FinancialInputView(FinancialModel financialModel)
        {
            InitializeComponent();
            BindingContext = ViewModel = new FinancialInputViewModel(AnalyticsContext, AnnounceFieldValidationErrors, financialModel);
            Title = PageTitle;
        }

        /// <summary>
        /// The optional-inputs page shares this view model and sets its help conditions; back on
        /// this page its own help, with no conditions, applies again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.HelpScreenConditions = null;
        }

        /// <summary>
        /// Keeps the figures entered so far, then leaves.
        /// </summary>
        public override async Task OnBack()
        {
            ViewModel.SaveIncompleteInput();
            await AppNavigation.PopCurrentPage();
        }
    }
}

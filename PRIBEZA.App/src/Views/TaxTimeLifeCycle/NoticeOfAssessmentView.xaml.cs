/*
 * Shows a lodged return's notice of assessment for one financial year and transaction. The view
 * model built from both does the loading behind IDataInitialisation, and the print and share
 * toolbar items run its commands.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    /// <summary>
    /// The notice of assessment of a lodged tax return as a PDF, to print or share.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticeOfAssessmentView : IDataInitialisation
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle Notice Of Assessment";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        public NoticeOfAssessmentView(int financialYear, string transactionId)
        {
            InitializeComponent();
            BindingContext = ViewModel = new NoticeOfAssessmentViewModel(AnalyticsContext, financialYear, transactionId);
            Title = "Notice of assessment";
            // Must follow the ViewModel assignment, since this line and the next read their
            // commands from it; placed earlier, they would read from a view model not yet set.
            AddToolbarItem(ToolbarItemType.Print, ViewModel.PrintCommand);
            AddToolbarItem(ToolbarItemType.Share, ViewModel.ShareCommand);
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Returns the view model's task as is, so retries and options are handled there.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }
    }
}

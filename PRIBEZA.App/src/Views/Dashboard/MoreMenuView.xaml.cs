using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Dashboard;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Dashboard
{
    /// <summary>
    /// The More menu; its items depend on whether a user is signed in.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreMenuView : BaseContentPage<MoreMenuViewModel>, IDataInitialisation
    {
        public static string PageTitle => "More";

        public override string AnalyticsScreenName => "More";
        public override FeatureName AnalyticsFeatureName => FeatureName.Dashboard;

        public MoreMenuView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new MoreMenuViewModel(AnalyticsContext);
            Title = PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Reads the remote configuration that makes the items available.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);

        /// <summary>
        /// Leaves through the view model, which stops listening for configuration changes.
        /// </summary>
        public override Task OnBack() => ViewModel.HandleBackNavigation();
    }
}

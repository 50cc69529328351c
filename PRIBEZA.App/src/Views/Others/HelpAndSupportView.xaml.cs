using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// Ways to get help: the website, the community, tip-offs, phone and feedback, and social
    /// media. Feedback shows only while the remote configuration enables it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpAndSupportView : IDataInitialisation
    {
        public static string PageTitle => "Help and support";

        public override string AnalyticsScreenName => "Help & Support";

        public override FeatureName AnalyticsFeatureName => FeatureName.HelpAndSupport;

        public HelpAndSupportView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new HelpAndSupportViewModel(AnalyticsContext);
            Title = PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        /// <summary>
        /// Leaves through the view model, which stops listening for configuration changes.
        /// </summary>
        public override Task OnBack()
        {
            return ViewModel.HandleBackNavigation();
        }
    }
}

using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.SystemMessages;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.SystemMessages
{
    /// <summary>
    /// Every current system message in one list, dismissed together.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemMessagesListView : BaseContentPage<SystemMessagesListViewModel>, IDataInitialisation
    {
        public override string AnalyticsScreenName => "System Messages";
        public override FeatureName AnalyticsFeatureName => FeatureName.SystemMessages;

        public SystemMessagesListView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new SystemMessagesListViewModel(AnalyticsContext);
            Title = "Messages";
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// Loads the messages; false when there are none, so the page is not shown.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None) =>
            ViewModel.InitialiseDataAsync(retryCommand, options);
    }
}

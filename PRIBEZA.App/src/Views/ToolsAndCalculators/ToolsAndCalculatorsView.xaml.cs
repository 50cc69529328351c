/*
 * A page for the tools and calculators that builds its view model from the page's analytics
 * context and passes data loading and back navigation to it. DataStale, WillDisplayLoadingOverlay
 * and InitialiseDataAsync forward to the view model unchanged, so the page's data state lives only
 * there.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.ToolsAndCalculators;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ToolsAndCalculators
{
    /// <summary>
    /// The tools and calculators; those the remote configuration turns off show as unavailable.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolsAndCalculatorsView : IDataInitialisation
    {
        public static string PageTitle => "Tools and calculators";

        public override string AnalyticsScreenName => "Tools and Calculators";

        public override FeatureName AnalyticsFeatureName => FeatureName.ToolsAndCalculators;

        public ToolsAndCalculatorsView()
        {
            InitializeComponent();
            // ViewModel and BindingContext are assigned the same instance, so the XAML bindings
            // and the forwarding members below work with one view model.
            BindingContext = ViewModel = new ToolsAndCalculatorsViewModel(AnalyticsContext);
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

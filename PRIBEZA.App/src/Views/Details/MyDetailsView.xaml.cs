/*
 * XAML-backed page of the signed-in user's details. The constructor loads the markup, sets the
 * view model and fixes the title. Data loading goes through IDataInitialisation, whose three
 * members forward to the view model.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Details;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Details
{
    /// <summary>
    /// The details held about the signed-in user.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDetailsView : IDataInitialisation
    {
        /// <summary>
        /// The title is static, so other code can read it without creating the page.
        /// </summary>
        public static string PageTitle => "My details";

        public override string AnalyticsScreenName => "My Details";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDetails;

        public MyDetailsView()
        {
            // Loads the XAML first, so its elements exist before the binding context is set on
            // them.
            InitializeComponent();
            BindingContext = ViewModel = new MyDetailsViewModel(AnalyticsContext);
            Title = PageTitle;
        }

        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }
    }
}

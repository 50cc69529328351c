/*
 * Entry page of the business performance check. It implements IDataInitialisation by forwarding
 * each member to InformationViewModel. Each time the page appears, it asks the view model to look
 * for kept figures, but only if the view model no longer reports its data as stale. This lets
 * Resume show up again after the user returns from the figures page.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.BusinessPerformanceCheck;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.BusinessPerformanceCheck
{
    /// <summary>
    /// What the business performance check does, with Start, or Resume when figures were left
    /// unfinished.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformationView : IDataInitialisation
    {
        public static string PageTitle => "Business performance check";

        public override string AnalyticsScreenName => "Business Performance Check Information";

        public override FeatureName AnalyticsFeatureName => FeatureName.BusinessPerformanceCheck;

        public override string HelpScreenName => "Business Performance Check Information";

        public InformationView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new InformationViewModel(AnalyticsContext);
            Title = PageTitle;
        }

        /// <summary>
        /// Each IDataInitialisation member reads from or calls the view model, so the page holds
        /// none of this state itself.
        /// </summary>
        public bool DataStale => ViewModel.DataStale;

        public bool WillDisplayLoadingOverlay => ViewModel.WillDisplayLoadingOverlay;

        /// <summary>
        /// The retry command and options pass through unchanged, and the view model's task result
        /// is returned as is.
        /// </summary>
        public Task<bool> InitialiseDataAsync(ICommand retryCommand = null, DataInitialisationOptions options = DataInitialisationOptions.None)
        {
            return ViewModel.InitialiseDataAsync(retryCommand, options);
        }

        /// <summary>
        /// Offers Resume again when the page comes back after figures were kept.
        /// </summary>
        protected override void OnAppearing()
        {
            // The base class runs its appearing logic first, before the resumption check.
            base.OnAppearing();

            // The check is skipped while DataStale is true, so kept figures are only looked for
            // once the view model reports current data.
            if (!ViewModel.DataStale)
            {
                ViewModel.CheckForSavedResumptionData();
            }
        }
    }
}

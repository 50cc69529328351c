using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.TaxTimeLifeCycle;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.TaxTimeLifeCycle
{
    /// <summary>
    /// How to lodge the year's tax return: online now, or through the tax agent the user is
    /// linked to.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HowToLodgeView : IDataInitialisation
    {
        public override string AnalyticsScreenName => "Tax Time Lifecycle How To Lodge";

        public override FeatureName AnalyticsFeatureName => FeatureName.TaxTimeLifeCycle;

        public override Dictionary<ParameterName, object> AnalyticsExtraParameters => new Dictionary<ParameterName, object>
        {
            { ParameterName.Period, $"{ViewModel.FinancialYearText} Financial Year" }
        };

        public HowToLodgeView(int financialYear)
        {
            InitializeComponent();
            BindingContext = ViewModel = new HowToLodgeViewModel(AnalyticsContext, financialYear);
            Title = ViewModel.PageTitle;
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

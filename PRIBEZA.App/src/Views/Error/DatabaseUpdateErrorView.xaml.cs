using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Error;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Error
{
    /// <summary>
    /// Shown when the user's records could not be brought up to date: back them up, or skip.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatabaseUpdateErrorView : BaseContentPage<DatabaseUpdateErrorViewModel>
    {
        public override string AnalyticsScreenName => "Database Update Error";
        public override FeatureName AnalyticsFeatureName => FeatureName.AppStartUp;

        public DatabaseUpdateErrorView()
        {
            InitializeComponent();
            BindingContext = ViewModel = new DatabaseUpdateErrorViewModel(AnalyticsContext);
            Title = "Update error";
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}

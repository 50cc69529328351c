/*
 * Start-up error page built for a given security provider status. It passes that status and the
 * page's analytics context to its view model, and hides the back button.
 */
using PRIBEZA.App.Services.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Error;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Error
{
    /// <summary>
    /// Shown when the device's security provider could not be installed, with the way to enable it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecurityProviderErrorView : BaseContentPage<SecurityProviderErrorViewModel>
    {
        public override string AnalyticsScreenName => "Security Provider Error";
        public override FeatureName AnalyticsFeatureName => FeatureName.AppStartUp;

        public SecurityProviderErrorView(SecurityProviderStatus status)
        {
            InitializeComponent();
            // BindingContext and ViewModel point at the same instance, so the XAML bindings and
            // the code use one view model.
            BindingContext = ViewModel = new SecurityProviderErrorViewModel(AnalyticsContext, status);
            Title = "Security error";
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}

/*
 * Hosts the secure login settings UI built by Auth.GetSettingsUI inside this page. The page passes
 * in factories for bindings to its own padding and safe-area values, so the hosted UI follows the
 * page's layout.
 */
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Settings;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Settings
{
    /// <summary>
    /// Hosts the sign-in part's secure login settings, padded by this page.
    /// </summary>
    public class SecureLoginSettingsView : BaseContentPage<SecureLoginSettingsViewModel>
    {
        public override string AnalyticsScreenName => "Secure Login Settings";

        public override FeatureName AnalyticsFeatureName => FeatureName.Settings;

        public SecureLoginSettingsView()
        {
            BindingContext = ViewModel = new SecureLoginSettingsViewModel(AnalyticsContext);
            Title = "Secure login";
            // The bindings use this page as their source rather than the binding context, so they
            // track PagePadding and HasSafeArea whenever those values change.
            Content = Auth.Auth.GetSettingsUI(() => new Binding(nameof(PagePadding), source: this),
                                              () => new Binding(nameof(HasSafeArea), source: this));
        }
    }
}

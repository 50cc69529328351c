/*
 * Code-behind for the feedback page: it creates a FeedbackViewModel and sets it as the binding
 * context, gives a fixed screen and feature name for analytics, sets screen-reader text for three
 * question fields, and always uses button-page padding. The class carries the Feedback
 * remote-configuration attribute.
 */
using System.Collections.Generic;
using PRIBEZA.App.Attributes;
using PRIBEZA.App.Common;
using PRIBEZA.App.Models.Accessibility;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Feedback;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Feedback
{
    [RemoteConfiguration(RemoteConfigurationFeature.Feedback)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackView
    {

        public FeedbackView()
        {
            InitializeComponent();

            // One instance serves both as BindingContext and as ViewModel, so XAML bindings and
            // code work on the same object.
            BindingContext = ViewModel = new FeedbackViewModel(AnalyticsContext, AnnounceFieldValidationErrors);

            Title = "Feedback";
        }

        public override string AnalyticsScreenName => "Feedback";

        public override FeatureName AnalyticsFeatureName =>
            FeatureName.Feedback;

        public override void InitialiseAccessibility()
        {
            var AccessibilityItem = new AccessibilitySettingsItem
            {
                ReplaceReadoutTextSettings = new List<ReplaceReadoutTextSettingsItem>
                {
                    new ReplaceReadoutTextSettingsItem("A-Z a-z 0-9 . , ! ? - : ; + % $ ' ( )",
                        "Uppercase A to Z, lowercase a to z, zero to nine, full stop, comma, exclamation mark, question mark, hyphen, colon, semi-colon, plus, percentage, dollar sign, single quote and round brackets",
                        null)
                }
            };

            // All three questions share one settings instance, so a change to it affects each of
            // them.
            Question1.AccessibilitySettings = Question2.AccessibilitySettings = Question3.AccessibilitySettings =
                AccessibilityItem;
        }

        public override Thickness GetPagePadding(Extensions.PageStyle type = Extensions.PageStyle.Default)
        {
            // The caller's argument is ignored, and PageWithButton is always used.
            return base.GetPagePadding(Extensions.PageStyle.PageWithButton);
        }
    }
}

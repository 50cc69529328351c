/*
 * Displays one ABN Lookup result record. The constructor wraps the supplied payload in a
 * RecordViewModel, makes it both the binding context and the typed ViewModel, and then sets
 * screen-reader options for the title, the ABN number and the ASIC registration heading. The
 * analytics screen name is built from the view model's current record type. __InitComponentRuntime
 * loads the XAML and fills the named element fields the constructor uses.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Controls.SegmentedControl;
using PRIBEZA.App.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ABNLookup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordView : Common.BaseContentPage<ViewModels.ABNLookup.RecordViewModel>
    {
        /// <summary>
        /// The name is worked out on each read, so it follows whichever record type is shown at
        /// that moment. It needs ViewModel, which is only set in the constructor.
        /// </summary>
        public override string AnalyticsScreenName => "ABN Lookup Record (" + ViewModel.DisplayRecordType.Value.GetDescription() + ")";

        public override PRIBEZA.App.Utilities.FeatureName AnalyticsFeatureName => Utilities.FeatureName.ABNLookup;

        public override string HelpScreenName => "ABN Lookup Record";   

        public RecordView(Models.ABNLookup.Payload result) : base(null)
        {
            InitializeComponent();

            // The view model must exist before anything reads AnalyticsScreenName.
            BindingContext = ViewModel = new ViewModels.ABNLookup.RecordViewModel(AnalyticsContext, result);

            TitleAccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                AcronymSettings = new Models.Accessibility.AcronymSettingsItem(Models.Accessibility.AcronymReadoutTypes.ShortDescription)
            };

            // Has the ABN read out one digit at a time.
            ABNNumber.AccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                SpelloutDigitSettings = new Models.Accessibility.SpelloutDigitSettingsItem()
            };

            // The readout replacement is keyed on the label's Text as it is now. This is why it
            // must come after InitializeComponent has loaded the text from XAML.
            ASICRegistrationLabel.AccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                ReplaceReadoutTextSettings = new List<Models.Accessibility.ReplaceReadoutTextSettingsItem>()
                {
                    new Models.Accessibility.ReplaceReadoutTextSettingsItem(ASICRegistrationLabel.Text, "asic registration dash A C N or A R B N")
                },
                IsHeader = true
            };
        }

        private void __InitComponentRuntime() {
            // The XAML tree has to be loaded first, because each lookup below searches that tree
            // by name.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml<RecordView>(this, typeof(RecordView));
            PageContainer = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Views.Common.BaseContentPage<global::PRIBEZA.App.ViewModels.ABNLookup.RecordViewModel>>((global::Xamarin.Forms.Element)this, "PageContainer");
            RecordTypeSegmentedControl = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.SegmentedControl.CustomSegmentedControl>((global::Xamarin.Forms.Element)this, "RecordTypeSegmentedControl");
            ABNHeadingLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ABNHeadingLabel");
            ABNNumber = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ABNNumber");
            EntityTypeLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout>((global::Xamarin.Forms.Element)this, "EntityTypeLayout");
            ASICRegistrationLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::PRIBEZA.App.Controls.CustomLabel>((global::Xamarin.Forms.Element)this, "ASICRegistrationLabel");
        }
    }
}

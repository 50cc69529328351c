using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Controls.SegmentedControl;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities.ModelMapping;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.ABNLookup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordView : Common.BaseContentPage<ViewModels.ABNLookup.RecordViewModel>
    {
        /// <summary>
        /// The analytics name carries the record type, so each type is tracked separately, while
        /// the help name stays fixed.
        /// </summary>
        public override string AnalyticsScreenName => "ABN Lookup Record (" + ViewModel.DisplayRecordType.Value.GetDescription() + ")";

        public override PRIBEZA.App.Utilities.FeatureName AnalyticsFeatureName => Utilities.FeatureName.ABNLookup;

        public override string HelpScreenName => "ABN Lookup Record";   

        public RecordView(Models.ABNLookup.Payload result) : base(null)
        {
            // InitializeComponent must run first because it creates ABNNumber and
            // ASICRegistrationLabel, which are used below.
            InitializeComponent();

            BindingContext = ViewModel = new ViewModels.ABNLookup.RecordViewModel(AnalyticsContext, result);

            TitleAccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                AcronymSettings = new Models.Accessibility.AcronymSettingsItem(Models.Accessibility.AcronymReadoutTypes.ShortDescription)
            };

            ABNNumber.AccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                SpelloutDigitSettings = new Models.Accessibility.SpelloutDigitSettingsItem()
            };

            // The replaced text is the label's Text as set by the XAML at construction, so that
            // text has to be in place before this point.
            ASICRegistrationLabel.AccessibilitySettings = new Models.Accessibility.AccessibilitySettingsItem()
            {
                ReplaceReadoutTextSettings = new List<Models.Accessibility.ReplaceReadoutTextSettingsItem>()
                {
                    new Models.Accessibility.ReplaceReadoutTextSettingsItem(ASICRegistrationLabel.Text, "asic registration dash A C N or A R B N")
                },
                IsHeader = true
            };
        }
    }
}

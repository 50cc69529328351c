/*
 * Data template view that gives its item label a fixed automation ID and, each time the label's
 * binding context changes, gives a CustomLabel default acronym accessibility settings.
 */
using PRIBEZA.App.Models.Accessibility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TemplateView = PRIBEZA.App.Views.TemplateViews.BaseDataTemplate;

namespace PRIBEZA.App.Views.AgentDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelWithLineTemplate : TemplateView
    {
        public LabelWithLineTemplate()
        {
            InitializeComponent();
        }

        public override void InitialiseAutomation()
        {
            AccountsAndRolesItemLabel.AutomationId = "AccountsAndRolesItemLabel";
        }

        private void AccountsAndRolesLabel_BindingContextChanged(object sender, System.EventArgs e)
        {
            // Senders that are not a CustomLabel are ignored.
            if (sender is Controls.CustomLabel label)
            {
                // This runs on every binding context change, so it replaces any settings the label
                // held before.
                label.AccessibilitySettings = AccessibilitySettingsItem.DefaultAcronymSettingsInstance();
            }
        }
    }
}

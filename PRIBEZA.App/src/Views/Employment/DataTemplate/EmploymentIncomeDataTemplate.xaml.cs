/*
 * Compiled XAML view for one employment income item; the constructor builds its named elements,
 * and the override gives four of them fixed automation IDs for finding them in UI tests.
 */
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Employment.DataTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmploymentIncomeDataTemplate : PRIBEZA.App.Views.TemplateViews.BaseDataTemplate
    {
        public EmploymentIncomeDataTemplate()
        {
            InitializeComponent();
        }

        public override void InitialiseAutomation()
        {
            // These fields are set by InitializeComponent, so this must run after construction.
            TransactionStatus.AutomationId = "TransactionStatus";
            IncomeAmount.AutomationId = "IncomeAmount";
            TaxAmount.AutomationId = "TaxAmount";
            TransactionDate.AutomationId = "TransactionDate";
        }
    }
}

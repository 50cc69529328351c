/*
 * Code-behind for a XAML item template whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Deductions.Reminders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReminderItemTemplate : global::PRIBEZA.App.Views.TemplateViews.BaseDataTemplate
    {
        public ReminderItemTemplate()
        {
            // Loads the compiled XAML; named elements exist only after this call.
            InitializeComponent();
        }
    }
}

using System;
using System.Threading.Tasks;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Reminders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Deductions.Reminders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemindersView
    {
        public override string AnalyticsScreenName => "myDeductions Reminders";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public override string HelpScreenName => "myDeductions Reminders";

        public static string PageTitle => "Reminders";

        public RemindersView() : base(null)
        {
            InitializeComponent();
            BindingContext = ViewModel = new RemindersViewModel();
            Title = PageTitle;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The empty-state layout starts at opacity 0 in XAML, so it only shows after loading
            // ends rather than before Reminders arrive. It is revealed even when loading fails.
            // Both run on the UI thread, as they change what the page shows.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await InitialiseDataAsync();
                NoRemindersLayout.Opacity = 1;
            });
        }

        /// <summary>
        /// Logs any exception and returns false instead of throwing, so the caller still reaches
        /// the opacity step.
        /// </summary>
        public async Task<bool> InitialiseDataAsync()
        {
            try
            {
                return await ViewModel.InitialiseDataAsync(null, DataInitialisationOptions.None);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }
    }
}

/*
 * Builds the myDeductions options page and the client type form it shares with the first profile
 * setup. Both are bound to an OptionsViewModel, whose SaveCommand the toolbar runs here.
 * CreateContent places the caller's header views above the switches, so each page adds its own
 * parts around the same fields.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.Options;
using PRIBEZA.App.Views.Common;
using PRIBEZA.App.Views.Deductions.UploadedSummaryReports;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.Options
{
    /// <summary>
    /// The myDeductions options: which kinds of records the user keeps, and the summaries of the
    /// uploads.
    /// </summary>
    public class OptionsView : BaseContentPage<OptionsViewModel>
    {
        public override string AnalyticsScreenName => "myDeductions Options";

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public OptionsView()
        {
            Title = "Options";
            BindingContext = ViewModel = new OptionsViewModel(AnalyticsContext);
            AddToolbarItem(ToolbarItemType.Save, ViewModel.SaveCommand, null, false);
            // The uploaded summaries button is this page's only header view.
            Content = CreateContent(new Button { Text = "Uploaded summaries", Command = new Command(async () => await AppNavigation.PushPage(new UploadedSummaryReportsView())) });
        }

        /// <summary>
        /// The client type switches and the business name, shared with the first profile setup.
        /// </summary>
        public static View CreateContent(params View[] headerViews)
        {
            var businessName = new Entry { Placeholder = "Business name" };
            businessName.SetBinding(Entry.TextProperty, nameof(OptionsViewModel.BusinessName));
            // The business name entry shows only while the business switch, bound to the same
            // IsSoleTrader, is on.
            businessName.SetBinding(IsVisibleProperty, nameof(OptionsViewModel.IsSoleTrader));
            var layout = new StackLayout { Padding = new Thickness(16), Spacing = 12 };
            foreach (var view in headerViews)
            {
                layout.Children.Add(view);
            }

            layout.Children.Add(DeductionViews.SwitchRow("I'm an employee", nameof(OptionsViewModel.IsEmployee)));
            layout.Children.Add(DeductionViews.SwitchRow("I run a business", nameof(OptionsViewModel.IsSoleTrader)));
            layout.Children.Add(businessName);
            layout.Children.Add(DeductionViews.SwitchRow("I have general deductions", nameof(OptionsViewModel.IsGeneral)));
            // The ScrollView's Content is the StackLayout. Callers depend on that shape when they
            // cast it to append more views, as the first setup page does with its continue button.
            return new ScrollView { Content = layout };
        }
    }
}

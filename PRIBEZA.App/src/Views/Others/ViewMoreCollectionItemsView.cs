/*
 * Shows every item of a list in a page whose look and data all come from a view model supplied by
 * the caller. The item template, items source, header template, group name, title, and analytics
 * and help names are all read from it. The page only arranges them: an optional group heading, the
 * header, then the items in a scroll view.
 */
using PRIBEZA.App.Components;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Others;
using PRIBEZA.App.Views.Common;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Others
{
    /// <summary>
    /// Every item of a list whose page shows only a sample, with the list's own header and item
    /// templates.
    /// </summary>
    public class ViewMoreCollectionItemsView : BaseContentPage<ViewMoreCollectionItemsViewModel>
    {
        /// <summary>
        /// These getters use null-conditional access, so they give null or Default while ViewModel
        /// is unset.
        /// </summary>
        public override string AnalyticsScreenName => ViewModel?.AnalyticsScreenName;
        public override FeatureName AnalyticsFeatureName => ViewModel?.AnalyticsFeatureName ?? FeatureName.Default;
        public override string HelpScreenName => ViewModel?.HelpScreenName;

        public ViewMoreCollectionItemsView(ViewMoreCollectionItemsViewModel viewModel)
        {
            BindingContext = ViewModel = viewModel;
            // The view model is dereferenced here, so it must not be null.
            Title = viewModel.Title;

            var items = new StackLayout();
            BindableLayout.SetItemTemplate(items, viewModel.ItemTemplate);
            BindableLayout.SetItemsSource(items, viewModel.ItemsSource);

            // The group heading is hidden when GroupName is null or empty. The header renders
            // through a ContentView using the supplied control template.
            Content = new ScrollViewComponent
            {
                BodyContent = new StackLayout
                {
                    Spacing = BaseSpacing,
                    Children =
                    {
                        new Label { Text = viewModel.GroupName, Style = ResourceUtilities.GetResourceValue<Style>("SubheadingTextLabelStyle"), IsVisible = !string.IsNullOrEmpty(viewModel.GroupName) },
                        new ContentView { ControlTemplate = viewModel.ItemsHeaderTemplate },
                        items
                    }
                }
            };
        }
    }
}

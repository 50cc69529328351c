/*
 * Generic review page of the upload flow, given a title and a factory for its view model. The
 * title also names the analytics screen.
 */
using System;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// A list of the upload's review.
    /// </summary>
    public class UploadListItemsView<TViewModel> : BaseUploadListItemsView<TViewModel>
        where TViewModel : BaseUploadListItemsViewModel<TViewModel>
    {
        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadListItemsView(string title, Func<Func<Models.AnalyticsContext>, TViewModel> createViewModel)
        {
            Title = title;
            // For example, the title "Expenses" gives the screen name "myDeductions Upload
            // Expenses".
            AnalyticsScreenName = "myDeductions Upload " + title;
            // The factory gets AnalyticsContext as a delegate, after the screen name is set.
            BindingContext = ViewModel = createViewModel(AnalyticsContext);
            CreateView();
        }
    }
}

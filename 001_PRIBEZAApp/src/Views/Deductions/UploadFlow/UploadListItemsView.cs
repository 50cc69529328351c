using System;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// A list of the upload's review, with the views given under it.
    /// </summary>
    public class UploadListItemsView<TViewModel> : BaseUploadListItemsView<TViewModel>
        where TViewModel : BaseUploadListItemsViewModel<TViewModel>
    {
        private readonly View[] _footer;

        public override FeatureName AnalyticsFeatureName => FeatureName.MyDeductions;

        public UploadListItemsView(string title, Func<Func<Models.AnalyticsContext>, TViewModel> createViewModel, params View[] footer)
        {
            Title = title;
            AnalyticsScreenName = "myDeductions Upload " + title;
            _footer = footer;
            BindingContext = ViewModel = createViewModel(AnalyticsContext);
            CreateView();
        }

        protected override View CreateViewContent()
        {
            var layout = new StackLayout { Children = { base.CreateViewContent() } };
            foreach (var view in _footer)
            {
                layout.Children.Add(view);
            }

            return layout;
        }
    }
}

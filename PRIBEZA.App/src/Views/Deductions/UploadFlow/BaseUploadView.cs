/*
 * Shared base for upload-flow pages: subclasses supply the inner content, and CreateView wraps it
 * in a loading container. Each time the page appears, the view model's data is initialised while
 * the page shows a loading state. The constructor does not build the view, so a subclass must call
 * CreateView after ViewModel is set.
 */
using PRIBEZA.App.Components;
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using Xamarin.Forms;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// Base upload view.
    /// </summary>
    public abstract class BaseUploadView<TViewModel> : Common.BaseContentPage<TViewModel>
        where TViewModel : BaseUploadViewModel<TViewModel>
    {
        #region Constructors

        protected BaseUploadView() : base(null)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Creates the view content.
        /// </summary>
        /// <returns>The view content.</returns>
        protected abstract View CreateViewContent();

        /// <inheritdoc />
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The loading flag is raised before initialisation starts. ContinueWith runs
                // whether the task succeeds, faults or is cancelled, so the flag is cleared in
                // each case, and the reset is marshalled onto the main thread.
                ShowLoading = true;
                ViewModel.InitialiseDataAsync(null, DataInitialisationOptions.None)
                    .ContinueWith((t) => Device.BeginInvokeOnMainThread(() => ShowLoading = false));
            }
            catch (System.Exception e)
            {
                // This only catches exceptions thrown synchronously here, not failures inside the
                // returned task.
                ServiceUtilities.Logging.LogError(e, false);
            }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        protected virtual void CreateView()
        {
            // The container starts in its loading state, so the content is not presented as ready
            // before the first initialisation finishes.
            LoadingContainer = new LoadingContainerComponent
            {
                Loading = true,
                Content = CreateViewContent()
            };
            Content = LoadingContainer;
        }

        #endregion
    }
}

/*
 * Builds the page content for upload steps that show a vertical list of items. The page's own
 * padding is dropped to zero, and the page's PagePadding and HasSafeArea are handed to the list
 * and its item templates through bindings. The list's items come from the view model's ListItems.
 */
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;
using PRIBEZA.App.Views.Deductions.UploadFlow.Templates;
using Xamarin.Forms;
using CollectionViewComponent = PRIBEZA.App.Components.CollectionViewComponent;

namespace PRIBEZA.App.Views.Deductions.UploadFlow
{
    /// <summary>
    /// Base upload list items view.
    /// </summary>
    public abstract class BaseUploadListItemsView<TViewModel> : BaseUploadView<TViewModel>
        where TViewModel : BaseUploadListItemsViewModel<TViewModel>
    {
        #region Implementation

        /// <summary>
        /// Calls the base implementation but discards its result, so the page itself always gets
        /// zero padding.
        /// </summary>
        public override Thickness GetPagePadding(Extensions.PageStyle type = Extensions.PageStyle.Default)
        {
            base.GetPagePadding(type);

            return new Thickness(0, 0, 0, 0);
        }

        /// <inheritdoc />
        /// <summary>
        /// Creates the view content.
        /// </summary>
        /// <returns>The view content.</returns>
        protected override View CreateViewContent()
        {
            // The template selector is given factories rather than Binding objects, so each call
            // yields a new Binding whose source is this page, for PagePadding and HasSafeArea.
            var collectionView = new CollectionViewComponent
            {
                ItemTemplate = new UploadListItemDataTemplateSelector(
                    () => new Binding(nameof(PagePadding), BindingMode.TwoWay, null, null, null, this),
                    () => new Binding(nameof(HasSafeArea), BindingMode.TwoWay, null, null, null, this)),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical),
                SelectionMode = SelectionMode.None
            };
            // The page padding goes to the collection view instead, so the list can apply it
            // itself.
            collectionView.SetBinding(CollectionViewComponent.PagePaddingProperty,
                new Binding(nameof(PagePadding), BindingMode.TwoWay, null, null, null, this));
            // No source is given, so this binding resolves "ListItems" against the page's
            // BindingContext.
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ViewModel.ListItems), BindingMode.Default);

            return collectionView;
        }

        #endregion
    }
}

using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A collection view that runs edge to edge; its rows take the page padding to inset their
    /// content, and the scroll bar keeps clear of the safe area.
    /// </summary>
    public class CollectionViewComponent : CollectionView
    {
        public static readonly BindableProperty PagePaddingProperty =
            BindableProperty.Create(nameof(PagePadding), typeof(Thickness?), typeof(CollectionViewComponent), null, BindingMode.TwoWay);

        public static readonly BindableProperty ScrollBarPaddingProperty =
            BindableProperty.Create(nameof(ScrollBarPadding), typeof(Thickness), typeof(CollectionViewComponent), default(Thickness), BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CollectionViewComponent)bindable).Margin = (Thickness)newValue);

        public Thickness? PagePadding
        {
            get => (Thickness?)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        public Thickness ScrollBarPadding
        {
            get => (Thickness)GetValue(ScrollBarPaddingProperty);
            set => SetValue(ScrollBarPaddingProperty, value);
        }
    }
}

using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// The base of Auth's pages: its padding comes from its page style plus the device's safe
    /// area, and is applied each time the page appears.
    /// </summary>
    internal class CustomContentPage : ContentPage
    {
        #region Bindable Properties
        internal static readonly BindableProperty PagePaddingProperty = BindableProperty.Create(nameof(PagePadding), typeof(Thickness), typeof(CustomContentPage), default(Thickness));

        internal static readonly BindableProperty HasSafeAreaProperty = BindableProperty.Create(nameof(HasSafeArea), typeof(bool), typeof(CustomContentPage), false);
        #endregion

        #region Properties
        /// <summary>
        /// The padding last applied to the page.
        /// </summary>
        public Thickness PagePadding
        {
            get => (Thickness)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        /// <summary>
        /// Whether the device has a safe area that the padding includes.
        /// </summary>
        public bool HasSafeArea
        {
            get => (bool)GetValue(HasSafeAreaProperty);
            set => SetValue(HasSafeAreaProperty, value);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The page's padding for the style: 20 on every side, less at the bottom where a button's
        /// bottom text (10) or a disclaimer (0) ends the page, plus the safe area.
        /// </summary>
        internal virtual Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            double bottom;
            switch (type)
            {
                case PageStyle.PageWithButtonBottomText:
                case PageStyle.PageWithButtonHelpText:
                case PageStyle.PageWithButtonAndBottomLabel:
                case PageStyle.BottomButtonWithHelpText:
                    bottom = 10;
                    break;
                case PageStyle.PageWithDisclaimer:
                    bottom = 0;
                    break;
                default:
                    bottom = 20;
                    break;
            }

            var safeArea = ServiceUtilities.ScreenDisplay?.GetSafeAreaPadding() ?? new Thickness(0);
            return new Thickness(20 + safeArea.Left, 20 + safeArea.Top, 20 + safeArea.Right, bottom + safeArea.Bottom);
        }

        /// <summary>
        /// Works out the padding and applies it.
        /// </summary>
        internal void ApplyPagePadding()
        {
            var safeArea = ServiceUtilities.ScreenDisplay?.GetSafeAreaPadding() ?? new Thickness(0);
            HasSafeArea = safeArea != new Thickness(0);
            Padding = PagePadding = GetPagePadding();
        }

        /// <summary>
        /// Called when the user tries to dismiss the modal the page is in; pages that can't be
        /// dismissed leave it empty.
        /// </summary>
        internal virtual void OnAttemptToDismissModal()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ApplyPagePadding();
        }
        #endregion
    }
}

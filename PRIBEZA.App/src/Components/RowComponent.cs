/*
 * Declares the bindable properties of a row component. They cover a command and its parameter,
 * padding, read-only and availability flags, optional left content (image, title, subtitle),
 * optional right content (pill, label, chevron) and top and bottom separator lines. Every property
 * is registered with BindingMode.TwoWay, so a binding also pushes values set on the component back
 * to its source. Four properties register a propertyChanged callback: ReadOnly, IsIndented,
 * IsLeftSubtitleLabelVisible and PagePadding. Setting one of them runs code beyond storing the
 * value. Each default given here holds until a value is set or bound.
 */
using System.Windows.Input;
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.Models.Accessibility;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    public partial class RowComponent : BaseComponent
    {
        /// <summary>
        /// Defaults to new Thickness(0d), which is zero on all four sides.
        /// </summary>
        public static BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(RowComponent), new Thickness(0d), BindingMode.TwoWay);

        /// <summary>
        /// The ICommand type comes from System.Windows.Input, and the default is null.
        /// </summary>
        public static BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RowComponent), null, BindingMode.TwoWay);

        /// <summary>
        /// Typed as object so any value can be bound; it defaults to null.
        /// </summary>
        public static BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(RowComponent), null, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to false. OnReadOnlyChanged is called when the stored value changes, not when
        /// the same value is set again.
        /// </summary>
        public static BindableProperty ReadOnlyProperty =
            BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay, propertyChanged: OnReadOnlyChanged);

        /// <summary>
        /// Unlike most flags here, this one defaults to true.
        /// </summary>
        public static BindableProperty IsAvailableProperty =
            BindableProperty.Create(nameof(IsAvailable), typeof(bool), typeof(RowComponent), true, BindingMode.TwoWay);

        /// <summary>
        /// The registered name is taken from nameof(IsInAccessibleTree), so it matches the CLR
        /// property name rather than the field's spelling. It defaults to true.
        /// </summary>
        public static BindableProperty IsInAccesibleTreeProperty =
            BindableProperty.Create(nameof(IsInAccessibleTree), typeof(bool), typeof(RowComponent), true, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to false, and IsIndentedChanged runs on each change of value.
        /// </summary>
        public static BindableProperty IsIndentedProperty =
            BindableProperty.Create(nameof(IsIndented), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay, propertyChanged: IsIndentedChanged);

        public static BindableProperty IsTopSeparatorLineComponentVisibleProperty =
            BindableProperty.Create(nameof(IsTopSeparatorLineComponentVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        public static BindableProperty IsCustomLeftContentVisibleProperty =
            BindableProperty.Create(nameof(IsCustomLeftContentVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        // Left Content
        public static BindableProperty IsLeftImageVisibleProperty =
            BindableProperty.Create(nameof(IsLeftImageVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        /// <summary>
        /// Together with the width below, the left image defaults to an 18 by 18 request.
        /// </summary>
        public static BindableProperty LeftImageHeightRequestProperty =
            BindableProperty.Create(nameof(LeftImageHeightRequest), typeof(double), typeof(RowComponent), 18.0, BindingMode.TwoWay);

        public static BindableProperty LeftImageWidthRequestProperty =
            BindableProperty.Create(nameof(LeftImageWidthRequest), typeof(double), typeof(RowComponent), 18.0, BindingMode.TwoWay);

        /// <summary>
        /// Holds the source as a string rather than an ImageSource, and defaults to null.
        /// </summary>
        public static BindableProperty LeftImageSourceProperty =
            BindableProperty.Create(nameof(LeftImageSource), typeof(string), typeof(RowComponent), null, BindingMode.TwoWay);

        public static BindableProperty IsLeftTitleLabelVisibleProperty =
            BindableProperty.Create(nameof(IsLeftTitleLabelVisible), typeof(bool), typeof(RowComponent), true, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to string.Empty rather than null, so bound consumers receive a non-null string
        /// until a value is set.
        /// </summary>
        public static BindableProperty LeftTitleLabelTextProperty =
            BindableProperty.Create(nameof(LeftTitleLabelText), typeof(string), typeof(RowComponent), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// WordWrap is the default, so long titles wrap instead of being truncated.
        /// </summary>
        public static BindableProperty LeftTitleLabelLineBreakModeProperty =
            BindableProperty.Create(nameof(LeftTitleLabelLineBreakMode), typeof(LineBreakMode), typeof(RowComponent), LineBreakMode.WordWrap, BindingMode.TwoWay);

        /// <summary>
        /// Accessibility settings for the title are optional and default to null.
        /// </summary>
        public static BindableProperty LeftTitleLabelAccessibilitySettingsProperty =
            BindableProperty.Create(nameof(LeftTitleLabelAccessibilitySettings), typeof(AccessibilitySettingsItem), typeof(RowComponent), null, BindingMode.TwoWay);

        /// <summary>
        /// The subtitle is hidden by default. IsLeftSubtitleLabelVisiblePropertyChanged runs
        /// whenever this flag changes.
        /// </summary>
        public static BindableProperty IsLeftSubtitleLabelVisibleProperty =
            BindableProperty.Create(nameof(IsLeftSubtitleLabelVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay, propertyChanged: IsLeftSubtitleLabelVisiblePropertyChanged);

        public static BindableProperty LeftSubtitleLabelTextProperty =
            BindableProperty.Create(nameof(LeftSubtitleLabelText), typeof(string), typeof(RowComponent), string.Empty, BindingMode.TwoWay);

        public static BindableProperty LeftSubtitleLabelLineBreakModeProperty =
            BindableProperty.Create(nameof(LeftSubtitleLabelLineBreakMode), typeof(LineBreakMode), typeof(RowComponent), LineBreakMode.WordWrap, BindingMode.TwoWay);

        // Right Content
        public static BindableProperty IsRightPillComponentVisibleProperty =
            BindableProperty.Create(nameof(IsRightPillComponentVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        /// <summary>
        /// The pill value is a string that defaults to empty.
        /// </summary>
        public static BindableProperty RightPillComponentValueProperty =
            BindableProperty.Create(nameof(RightPillComponentValue), typeof(string), typeof(RowComponent), string.Empty, BindingMode.TwoWay);

        public static BindableProperty RightPillAccessibilitySettingsProperty =
            BindableProperty.Create(nameof(RightPillAccessibilitySettings), typeof(AccessibilitySettingsItem), typeof(RowComponent), null, BindingMode.TwoWay);

        public static BindableProperty IsRightLabelVisibleProperty =
            BindableProperty.Create(nameof(IsRightLabelVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        public static BindableProperty RightLabelTextProperty =
            BindableProperty.Create(nameof(RightLabelText), typeof(string), typeof(RowComponent), string.Empty, BindingMode.TwoWay);

        public static BindableProperty IsRightChevronVisibleProperty =
            BindableProperty.Create(nameof(IsRightChevronVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        public static BindableProperty IsBottomSeparatorLineComponentVisibleProperty =
            BindableProperty.Create(nameof(IsBottomSeparatorLineComponentVisible), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);

        /// <summary>
        /// Nullable Thickness whose default of null means no page padding has been given.
        /// OnPagePaddingPropertyChanged runs on each change, including a change back to null.
        /// </summary>
        public static readonly BindableProperty PagePaddingProperty = BindableProperty.Create(nameof(PagePadding), typeof(Thickness?), typeof(RowComponent), null, BindingMode.TwoWay, propertyChanged: OnPagePaddingPropertyChanged);
        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static BindableProperty HasSafeAreaProperty = BindableProperty.Create(nameof(HasSafeArea), typeof(bool), typeof(RowComponent), false, BindingMode.TwoWay);
    }
}

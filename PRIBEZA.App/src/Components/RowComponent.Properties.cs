/*
 * Reads and writes the row's bindable properties and reacts to their changes by adjusting its
 * inner layouts. Whenever Content becomes a non-null view, OnPropertyChanged attaches a tap
 * recognizer to it. That recognizer calls ExecuteCommand, which checks the row's availability, its
 * read-only flag and the command itself before running it. Static change handlers set the
 * indentation margin, the label padding for one or two lines of text, and the horizontal inset
 * from the page padding. GroupedAccessibilityText joins the visible texts into a single string for
 * a screen reader.
 */
using PRIBEZA.App.Models.Accessibility;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// The property wrappers and change handlers of RowComponent. Tapping an available row that is
    /// not read-only runs Command with CommandParameter.
    /// </summary>
    public partial class RowComponent
    {
        #region Constants

        /// <summary>
        /// INDENT is the left margin of an indented row; the two paddings are the top and bottom of
        /// the label stack. With a subtitle each side gets 12 instead of 22, giving back 20 units
        /// of height for the second line.
        /// </summary>
        private const double INDENT = 20;
        private const double LABELS_VERTICAL_PADDING = 22;
        private const double LABELS_WITH_SUBTITLE_VERTICAL_PADDING = 12;

        #endregion Constants

        #region Properties

        /// <summary>
        /// The new keyword hides the inherited Padding member; the value is kept in
        /// PaddingProperty.
        /// </summary>
        public new Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public bool IsAvailable
        {
            get => (bool)GetValue(IsAvailableProperty);
            set => SetValue(IsAvailableProperty, value);
        }

        public bool IsInAccessibleTree
        {
            get => (bool)GetValue(IsInAccesibleTreeProperty);
            set => SetValue(IsInAccesibleTreeProperty, value);
        }

        public bool IsIndented
        {
            get => (bool)GetValue(IsIndentedProperty);
            set => SetValue(IsIndentedProperty, value);
        }

        public bool IsTopSeparatorLineComponentVisible
        {
            get => (bool)GetValue(IsTopSeparatorLineComponentVisibleProperty);
            set => SetValue(IsTopSeparatorLineComponentVisibleProperty, value);
        }

        public bool IsCustomLeftContentVisible
        {
            get => (bool)GetValue(IsCustomLeftContentVisibleProperty);
            set => SetValue(IsCustomLeftContentVisibleProperty, value);
        }

        public bool IsLeftImageVisible
        {
            get => (bool)GetValue(IsLeftImageVisibleProperty);
            set => SetValue(IsLeftImageVisibleProperty, value);
        }

        public double LeftImageHeightRequest
        {
            get => (double)GetValue(LeftImageHeightRequestProperty);
            set => SetValue(LeftImageHeightRequestProperty, value);
        }

        public double LeftImageWidthRequest
        {
            get => (double)GetValue(LeftImageWidthRequestProperty);
            set => SetValue(LeftImageWidthRequestProperty, value);
        }

        public string LeftImageSource
        {
            get => (string)GetValue(LeftImageSourceProperty);
            set => SetValue(LeftImageSourceProperty, value);
        }

        public bool IsLeftTitleLabelVisible
        {
            get => (bool)GetValue(IsLeftTitleLabelVisibleProperty);
            set => SetValue(IsLeftTitleLabelVisibleProperty, value);
        }

        public string LeftTitleLabelText
        {
            get => (string)GetValue(LeftTitleLabelTextProperty);
            set => SetValue(LeftTitleLabelTextProperty, value);
        }

        public LineBreakMode LeftTitleLabelLineBreakMode
        {
            get => (LineBreakMode)GetValue(LeftTitleLabelLineBreakModeProperty);
            set => SetValue(LeftTitleLabelLineBreakModeProperty, value);
        }

        public AccessibilitySettingsItem LeftTitleLabelAccessibilitySettings
        {
            get => (AccessibilitySettingsItem)GetValue(LeftTitleLabelAccessibilitySettingsProperty);
            set => SetValue(LeftTitleLabelAccessibilitySettingsProperty, value);
        }

        public bool IsLeftSubtitleLabelVisible
        {
            get => (bool)GetValue(IsLeftSubtitleLabelVisibleProperty);
            set => SetValue(IsLeftSubtitleLabelVisibleProperty, value);
        }

        public string LeftSubtitleLabelText
        {
            get => (string)GetValue(LeftSubtitleLabelTextProperty);
            set => SetValue(LeftSubtitleLabelTextProperty, value);
        }

        public LineBreakMode LeftSubtitleLabelLineBreakMode
        {
            get => (LineBreakMode)GetValue(LeftSubtitleLabelLineBreakModeProperty);
            set => SetValue(LeftSubtitleLabelLineBreakModeProperty, value);
        }

        public bool IsRightPillComponentVisible
        {
            get => (bool)GetValue(IsRightPillComponentVisibleProperty);
            set => SetValue(IsRightPillComponentVisibleProperty, value);
        }

        public string RightPillComponentValue
        {
            get => (string)GetValue(RightPillComponentValueProperty);
            set => SetValue(RightPillComponentValueProperty, value);
        }

        public AccessibilitySettingsItem RightPillAccessibilitySettings
        {
            get => (AccessibilitySettingsItem)GetValue(RightPillAccessibilitySettingsProperty);
            set => SetValue(RightPillAccessibilitySettingsProperty, value);
        }

        public bool IsRightLabelVisible
        {
            get => (bool)GetValue(IsRightLabelVisibleProperty);
            set => SetValue(IsRightLabelVisibleProperty, value);
        }

        public string RightLabelText
        {
            get => (string)GetValue(RightLabelTextProperty);
            set => SetValue(RightLabelTextProperty, value);
        }

        public bool IsRightChevronVisible
        {
            get => (bool)GetValue(IsRightChevronVisibleProperty);
            set => SetValue(IsRightChevronVisibleProperty, value);
        }

        public bool IsBottomSeparatorLineComponentVisible
        {
            get => (bool)GetValue(IsBottomSeparatorLineComponentVisibleProperty);
            set => SetValue(IsBottomSeparatorLineComponentVisibleProperty, value);
        }

        /// <summary>
        /// PagePadding and HasSafeArea hide inherited members of the same name. Code holding a
        /// RowComponent reference uses these properties, while code holding a base-type reference
        /// reaches the hidden ones.
        /// </summary>
        public new Thickness? PagePadding
        {
            get => (Thickness?)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        public new bool HasSafeArea
        {
            get => (bool)GetValue(HasSafeAreaProperty);
            set => SetValue(HasSafeAreaProperty, value);
        }

        /// <summary>
        /// What a screen reader reads for the row: its visible texts in order.
        /// </summary>
        public string GroupedAccessibilityText
        {
            get
            {
                // Texts are gathered in a fixed order, title, subtitle, pill and then right label;
                // a hidden part is skipped even if it holds text.
                var texts = new List<string>();

                if (IsLeftTitleLabelVisible)
                    texts.Add(InternalLeftTitleLabel.AccessibilityText);
                if (IsLeftSubtitleLabelVisible)
                    texts.Add(InternalLeftSubtitleLabel.AccessibilityText);
                // The pill is read through its accessibility settings when there are some; with
                // none, or when GetReadoutText returns null, the raw value is read instead.
                if (IsRightPillComponentVisible)
                    texts.Add(RightPillAccessibilitySettings?.GetReadoutText(RightPillComponentValue) ?? RightPillComponentValue);
                if (IsRightLabelVisible)
                    texts.Add(RightLabelText);

                // Blank entries are dropped before joining, so a visible but empty label adds no
                // stray separator. For example, a title "Savings" and pill "3" give "Savings. 3",
                // and with nothing visible the result is an empty string.
                return string.Join(". ", texts.Where(text => !string.IsNullOrWhiteSpace(text)));
            }
        }

        #endregion Properties

        #region Methods

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // The row content comes from InitializeComponent; the tap is added to it once.
            if (propertyName == ContentProperty.PropertyName && Content != null)
            {
                // Each new non-null Content gets its own recognizer, so taps follow the current
                // content. It calls ExecuteCommand rather than binding Command directly, so the
                // availability and read-only checks run on every tap.
                Content.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(ExecuteCommand) });
            }
        }

        private void ExecuteCommand()
        {
            // The checks short-circuit from left to right, so an unavailable or read-only row, or
            // a row with no command, never calls CanExecute; Execute gets the same parameter that
            // CanExecute approved.
            if (IsAvailable && !ReadOnly && Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        /// <summary>
        /// A read-only row lets taps pass through it.
        /// </summary>
        private static void OnReadOnlyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RowComponent)bindable).InputTransparent = (bool)newValue;
        }

        /// <summary>
        /// An indented row moves its content right, under the parent row's text.
        /// </summary>
        private static void IsIndentedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var row = (RowComponent)bindable;
            // Only the left margin changes, so the row's right edge stays put. True sets 20 and
            // false resets to 0 rather than subtracting, so repeated toggles cannot drift.
            row.ContentLayout.Margin = new Thickness((bool)newValue ? INDENT : 0, 0, 0, 0);
        }

        /// <summary>
        /// Two lines of text take less padding than one, so the row keeps its height.
        /// </summary>
        private static void IsLeftSubtitleLabelVisiblePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var row = (RowComponent)bindable;
            // Only the top and bottom change: 12 on each side with the subtitle shown, 22 without
            // it.
            row.LeftLabelsStackLayout.Padding = new Thickness(0, (bool)newValue ? LABELS_WITH_SUBTITLE_VERTICAL_PADDING : LABELS_VERTICAL_PADDING);
        }

        /// <summary>
        /// In an edge-to-edge list the row insets its content by the page padding itself.
        /// </summary>
        private static void OnPagePaddingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var row = (RowComponent)bindable;
            // A null page padding counts as zero, so clearing it removes the inset instead of
            // keeping the old one.
            var pagePadding = (Thickness?)newValue ?? default(Thickness);
            // Only left and right are used; for example, a page padding of 16,8,16,8 gives a
            // content padding of 16,0,16,0, and the row's vertical spacing stays with the label
            // padding.
            row.ContentLayout.Padding = new Thickness(pagePadding.Left, 0, pagePadding.Right, 0);
        }

        #endregion Methods
    }
}

/*
 * Builds a card as a white Frame holding a vertical stack of four parts in fixed order: title bar,
 * body, button and caption label. Most appearance and behaviour come from bindable properties that
 * the inner views bind to, with the card as the source, wired once in the constructor. The title
 * bar's visibility is the one computed value. UpdateTitleVisibility runs on construction, on each
 * TitleText change and whenever a view is added to the bar. Body and TitleLayout hand out the
 * inner layouts' child lists directly, so XAML or code adds views straight into them.
 */
using PRIBEZA.App.Components.Base;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// A card: a title bar (text or custom title views), body views, and an optional button with
    /// text under it. Style classes in CardViewStyles give it its colours.
    /// </summary>
    public class CardViewComponent : BaseComponent
    {
        #region Bindable Properties

        /// <summary>
        /// Text shown in the title bar; the bar is hidden while it is empty and no title layout is given.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(nameof(TitleText), typeof(string), typeof(CardViewComponent), null, propertyChanged: OnTitleChanged);

        public static readonly BindableProperty TitleTextColorProperty =
            BindableProperty.Create(nameof(TitleTextColor), typeof(Color), typeof(CardViewComponent), Color.FromHex("#002341"));

        /// <summary>
        /// TitleBackgroundColor colours only the title label, while TitleLayoutBackgroundColor
        /// colours the whole bar, custom title views included. Both default to transparent, so the
        /// frame's white shows through.
        /// </summary>
        public static readonly BindableProperty TitleBackgroundColorProperty =
            BindableProperty.Create(nameof(TitleBackgroundColor), typeof(Color), typeof(CardViewComponent), Color.Transparent);

        public static readonly BindableProperty TitleLayoutBackgroundColorProperty =
            BindableProperty.Create(nameof(TitleLayoutBackgroundColor), typeof(Color), typeof(CardViewComponent), Color.Transparent);

        public static readonly BindableProperty TitleLayoutMarginProperty =
            BindableProperty.Create(nameof(TitleLayoutMargin), typeof(Thickness), typeof(CardViewComponent), default(Thickness));

        /// <summary>
        /// The default of 20 horizontal and 12 vertical is applied to the bar as a whole, around
        /// all its views, not to each view.
        /// </summary>
        public static readonly BindableProperty TitleLayoutPaddingProperty =
            BindableProperty.Create(nameof(TitleLayoutPadding), typeof(Thickness), typeof(CardViewComponent), new Thickness(20, 12));

        /// <summary>
        /// The style of the layout that holds the body views.
        /// </summary>
        public static readonly BindableProperty BodyStyleProperty =
            BindableProperty.Create(nameof(BodyStyle), typeof(Style), typeof(CardViewComponent), null, propertyChanged: (bindable, oldValue, newValue) => ((CardViewComponent)bindable)._bodyLayout.Style = (Style)newValue);

        /// <summary>
        /// Bound to the frame's HasShadow, so the card has a shadow unless this is set false.
        /// </summary>
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CardViewComponent), true);

        public static readonly BindableProperty ButtonTextProperty =
            BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(CardViewComponent), null);

        public static readonly BindableProperty ButtonCommandProperty =
            BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(CardViewComponent), null);

        /// <summary>
        /// A hint read by screen readers after the button text.
        /// </summary>
        public static readonly BindableProperty ButtonHelpTextProperty =
            BindableProperty.Create(nameof(ButtonHelpText), typeof(string), typeof(CardViewComponent), null);

        /// <summary>
        /// The button starts hidden and its visibility depends on this flag alone. Setting
        /// ButtonText or ButtonCommand does not show it; a card that wants a button must set this
        /// to true.
        /// </summary>
        public static readonly BindableProperty ButtonIsVisibleProperty =
            BindableProperty.Create(nameof(ButtonIsVisible), typeof(bool), typeof(CardViewComponent), false);

        /// <summary>
        /// The card's button gets explicit colours by default, with background and border sharing
        /// one value, unlike ButtonComponent's Color.Default.
        /// </summary>
        public static readonly BindableProperty ButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(ButtonBackgroundColor), typeof(Color), typeof(CardViewComponent), Color.FromHex("#0E8387"));

        public static readonly BindableProperty ButtonBorderColorProperty =
            BindableProperty.Create(nameof(ButtonBorderColor), typeof(Color), typeof(CardViewComponent), Color.FromHex("#0E8387"));

        public static readonly BindableProperty ButtonTextColorProperty =
            BindableProperty.Create(nameof(ButtonTextColor), typeof(Color), typeof(CardViewComponent), Color.FromHex("#FFFFFF"));

        /// <summary>
        /// Text shown under the button.
        /// </summary>
        public static readonly BindableProperty BottomTextProperty =
            BindableProperty.Create(nameof(BottomText), typeof(string), typeof(CardViewComponent), null);

        /// <summary>
        /// The caption is likewise driven only by this flag and starts hidden, so setting
        /// BottomText alone shows nothing.
        /// </summary>
        public static readonly BindableProperty BottomTextIsVisibleProperty =
            BindableProperty.Create(nameof(BottomTextIsVisible), typeof(bool), typeof(CardViewComponent), false);

        #endregion Bindable Properties

        #region Fields

        /// <summary>
        /// _titleLayout holds _titleLabel as its first child, added in the constructor. A Children
        /// count above one therefore means custom title views are present, which
        /// UpdateTitleVisibility relies on.
        /// </summary>
        private readonly StackLayout _titleLayout = new StackLayout { Spacing = 0 };
        private readonly Label _titleLabel = new Label { FontAttributes = FontAttributes.Bold };
        /// <summary>
        /// Exposed as Body and styled from BodyStyle's changed callback, not through a binding.
        /// </summary>
        private readonly StackLayout _bodyLayout = new StackLayout();

        #endregion Fields

        #region Constructors

        public CardViewComponent()
        {
            _titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(TitleText), source: this));
            _titleLabel.SetBinding(Label.TextColorProperty, new Binding(nameof(TitleTextColor), source: this));
            _titleLabel.SetBinding(BackgroundColorProperty, new Binding(nameof(TitleBackgroundColor), source: this));
            _titleLayout.SetBinding(BackgroundColorProperty, new Binding(nameof(TitleLayoutBackgroundColor), source: this));
            _titleLayout.SetBinding(MarginProperty, new Binding(nameof(TitleLayoutMargin), source: this));
            _titleLayout.SetBinding(Xamarin.Forms.Layout.PaddingProperty, new Binding(nameof(TitleLayoutPadding), source: this));
            // The label is added before ChildAdded is subscribed, so adding it does not run the
            // handler; custom views added later through TitleLayout do. The explicit call then
            // sets the starting state, which hides the bar because TitleText is still null.
            _titleLayout.Children.Add(_titleLabel);
            _titleLayout.ChildAdded += (sender, e) => UpdateTitleVisibility();
            UpdateTitleVisibility();

            // Indented 20 on each side, the same as the title bar's default horizontal padding.
            // The body layout has no built-in margin.
            var button = new Button { BorderWidth = 1, CornerRadius = 4, Margin = new Thickness(20, 0) };
            button.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            button.SetBinding(Button.CommandProperty, new Binding(nameof(ButtonCommand), source: this));
            button.SetBinding(IsVisibleProperty, new Binding(nameof(ButtonIsVisible), source: this));
            button.SetBinding(BackgroundColorProperty, new Binding(nameof(ButtonBackgroundColor), source: this));
            button.SetBinding(Button.BorderColorProperty, new Binding(nameof(ButtonBorderColor), source: this));
            button.SetBinding(Button.TextColorProperty, new Binding(nameof(ButtonTextColor), source: this));
            button.SetBinding(AutomationProperties.HelpTextProperty, new Binding(nameof(ButtonHelpText), source: this));

            var bottomLabel = new Label { FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#333333") };
            bottomLabel.SetBinding(Label.TextProperty, new Binding(nameof(BottomText), source: this));
            bottomLabel.SetBinding(IsVisibleProperty, new Binding(nameof(BottomTextIsVisible), source: this));

            // The bottom padding of 12 keeps the last shown part off the lower edge, and the
            // stack's spacing of 12 separates the parts. With no top or side padding, the title
            // bar and body reach the frame's edges unless they are given margins.
            var frame = new Frame
            {
                Padding = new Thickness(0, 0, 0, 12),
                CornerRadius = 4,
                BackgroundColor = Color.White,
                Content = new StackLayout { Spacing = 12, Children = { _titleLayout, _bodyLayout, button, bottomLabel } }
            };
            frame.SetBinding(Frame.HasShadowProperty, new Binding(nameof(HasShadow), source: this));
            Content = frame;
        }

        #endregion Constructors

        #region Properties

        public string TitleText
        {
            get => (string)GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public Color TitleTextColor
        {
            get => (Color)GetValue(TitleTextColorProperty);
            set => SetValue(TitleTextColorProperty, value);
        }

        public Color TitleBackgroundColor
        {
            get => (Color)GetValue(TitleBackgroundColorProperty);
            set => SetValue(TitleBackgroundColorProperty, value);
        }

        public Color TitleLayoutBackgroundColor
        {
            get => (Color)GetValue(TitleLayoutBackgroundColorProperty);
            set => SetValue(TitleLayoutBackgroundColorProperty, value);
        }

        public Thickness TitleLayoutMargin
        {
            get => (Thickness)GetValue(TitleLayoutMarginProperty);
            set => SetValue(TitleLayoutMarginProperty, value);
        }

        public Thickness TitleLayoutPadding
        {
            get => (Thickness)GetValue(TitleLayoutPaddingProperty);
            set => SetValue(TitleLayoutPaddingProperty, value);
        }

        /// <summary>
        /// Setting this to null passes null to _bodyLayout.Style through the callback, which
        /// removes the body's style.
        /// </summary>
        public Style BodyStyle
        {
            get => (Style)GetValue(BodyStyleProperty);
            set => SetValue(BodyStyleProperty, value);
        }

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public string ButtonHelpText
        {
            get => (string)GetValue(ButtonHelpTextProperty);
            set => SetValue(ButtonHelpTextProperty, value);
        }

        public bool ButtonIsVisible
        {
            get => (bool)GetValue(ButtonIsVisibleProperty);
            set => SetValue(ButtonIsVisibleProperty, value);
        }

        public Color ButtonBackgroundColor
        {
            get => (Color)GetValue(ButtonBackgroundColorProperty);
            set => SetValue(ButtonBackgroundColorProperty, value);
        }

        public Color ButtonBorderColor
        {
            get => (Color)GetValue(ButtonBorderColorProperty);
            set => SetValue(ButtonBorderColorProperty, value);
        }

        public Color ButtonTextColor
        {
            get => (Color)GetValue(ButtonTextColorProperty);
            set => SetValue(ButtonTextColorProperty, value);
        }

        public string BottomText
        {
            get => (string)GetValue(BottomTextProperty);
            set => SetValue(BottomTextProperty, value);
        }

        public bool BottomTextIsVisible
        {
            get => (bool)GetValue(BottomTextIsVisibleProperty);
            set => SetValue(BottomTextIsVisibleProperty, value);
        }

        /// <summary>
        /// The views of the card's body.
        /// </summary>
        public IList<View> Body => _bodyLayout.Children;

        /// <summary>
        /// Custom views of the title bar, shown after the title text.
        /// </summary>
        public IList<View> TitleLayout => _titleLayout.Children;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Static because BindableProperty callbacks receive the owning object as a parameter; it
        /// is cast back to the card to update that instance.
        /// </summary>
        private static void OnTitleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CardViewComponent)bindable).UpdateTitleVisibility();
        }

        /// <summary>
        /// Worked cases: TitleText "Income" with no custom views shows both the label and the bar.
        /// TitleText null with one custom view hides the label but keeps the bar, since Children
        /// counts 2. An empty TitleText with no custom views leaves a count of 1 and hides both.
        /// Whitespace-only text counts as text and shows the label.
        /// </summary>
        private void UpdateTitleVisibility()
        {
            _titleLabel.IsVisible = !string.IsNullOrEmpty(TitleText);
            // This reads the label's visibility set on the line above, so the two lines must stay
            // in this order.
            _titleLayout.IsVisible = _titleLabel.IsVisible || _titleLayout.Children.Count > 1;
        }

        #endregion Methods
    }
}

using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Accessibility;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Controls
{
    /// <summary>
    /// Base page of the app. It pads its content by page style, exposes that padding for
    /// components that run edge to edge, adds toolbar items by type, and handles the back button.
    /// </summary>
    public class CustomContentPage : ContentPage
    {
        #region Constants

        private const double HORIZONTAL_PADDING = 20;
        private const double VERTICAL_PADDING = 20;
        private const double BUTTON_AND_TEXT_BOTTOM_PADDING = 10;

        #endregion Constants

        #region Bindable Properties

        /// <summary>
        /// The default padding of the page, which components bind to inset or extend their
        /// content whatever padding the page itself uses.
        /// </summary>
        public static readonly BindableProperty PagePaddingProperty =
            BindableProperty.Create(nameof(PagePadding), typeof(Thickness), typeof(CustomContentPage), default(Thickness), BindingMode.TwoWay);

        /// <summary>
        /// The device's safe area insets; zero where the screen has none.
        /// </summary>
        public static readonly BindableProperty SafeAreaProperty =
            BindableProperty.Create(nameof(SafeArea), typeof(Thickness), typeof(CustomContentPage), default(Thickness), BindingMode.TwoWay, propertyChanged: OnSafeAreaChanged);

        public static readonly BindableProperty HasSafeAreaProperty =
            BindableProperty.Create(nameof(HasSafeArea), typeof(bool), typeof(CustomContentPage), false, BindingMode.TwoWay);

        /// <summary>
        /// The icon of the navigation bar's back button.
        /// </summary>
        public static readonly BindableProperty BackButtonProperty =
            BindableProperty.Create(nameof(BackButton), typeof(BackButtonIcon), typeof(CustomContentPage), BackButtonIcon.Auto);

        #endregion Bindable Properties

        #region Properties

        public Thickness PagePadding
        {
            get => (Thickness)GetValue(PagePaddingProperty);
            set => SetValue(PagePaddingProperty, value);
        }

        public Thickness SafeArea
        {
            get => (Thickness)GetValue(SafeAreaProperty);
            set => SetValue(SafeAreaProperty, value);
        }

        public bool HasSafeArea
        {
            get => (bool)GetValue(HasSafeAreaProperty);
            set => SetValue(HasSafeAreaProperty, value);
        }

        public BackButtonIcon BackButton
        {
            get => (BackButtonIcon)GetValue(BackButtonProperty);
            set => SetValue(BackButtonProperty, value);
        }

        /// <summary>
        /// How screen readers read the page title.
        /// </summary>
        public AccessibilitySettingsItem TitleAccessibilitySettings { get; set; }

        /// <summary>
        /// The help screen of this page; null when it has none.
        /// </summary>
        public virtual string HelpScreenName { get; }

        /// <summary>
        /// Opens the help screen; run by the Help toolbar item.
        /// </summary>
        public virtual ICommand HelpScreenCommand { get; }

        #endregion Properties

        #region Page Padding

        /// <summary>
        /// The padding for the given page style, safe area included. Pages override this to pad
        /// parts of their content themselves and return the padding the page keeps.
        /// </summary>
        public virtual Thickness GetPagePadding(PageStyle type = PageStyle.Default)
        {
            var safeArea = SafeArea;

            if (type == PageStyle.OnlyUseSafeAreaValues)
            {
                return safeArea;
            }

            var bottom = VERTICAL_PADDING;
            switch (type)
            {
                case PageStyle.PageWithButtonAndText:
                    bottom = BUTTON_AND_TEXT_BOTTOM_PADDING;
                    break;
                case PageStyle.PageWithDisclaimer:
                    bottom = 0;
                    break;
            }

            return new Thickness(safeArea.Left + HORIZONTAL_PADDING,
                                 safeArea.Top + VERTICAL_PADDING,
                                 safeArea.Right + HORIZONTAL_PADDING,
                                 safeArea.Bottom + bottom);
        }

        /// <summary>
        /// Sets the page padding from GetPagePadding and publishes the default padding as
        /// PagePadding.
        /// </summary>
        protected void ApplyPagePadding()
        {
            HasSafeArea = SafeArea != default(Thickness);
            var safeArea = SafeArea;
            PagePadding = new Thickness(safeArea.Left + HORIZONTAL_PADDING, 0, safeArea.Right + HORIZONTAL_PADDING, 0);
            Padding = GetPagePadding();
        }

        private static void OnSafeAreaChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CustomContentPage)bindable).ApplyPagePadding();
        }

        protected override void OnAppearing()
        {
            // Pages fill their named elements after the base constructor ran, so the padding is
            // worked out again once they are in place.
            ApplyPagePadding();
            base.OnAppearing();
        }

        #endregion Page Padding

        #region Toolbar

        /// <summary>
        /// Adds a toolbar item of the given type, once, running the command when tapped.
        /// </summary>
        public void AddToolbarItem(ToolbarItemType type, ICommand command, string automationId = null, bool showIcon = true)
        {
            var text = GetToolbarItemText(type);

            if (ToolbarItems.Any(item => item.Text == text))
            {
                return;
            }

            ToolbarItems.Add(new ToolbarItem
            {
                Text = text,
                Command = command,
                Order = ToolbarItemOrder.Primary,
                AutomationId = string.IsNullOrEmpty(automationId) ? $"{type}_ToolbarItem" : automationId,
                IconImageSource = showIcon ? (ImageSource)Utilities.ResourceUtilities.GetResourceValue<string>($"{type}ToolbarImage") : null
            });
        }

        /// <summary>
        /// Removes the toolbar items with the given text.
        /// </summary>
        public void RemoveToolbarItem(string text)
        {
            foreach (var item in ToolbarItems.Where(item => item.Text == text).ToList())
            {
                ToolbarItems.Remove(item);
            }
        }

        private static string GetToolbarItemText(ToolbarItemType type)
        {
            switch (type)
            {
                case ToolbarItemType.Setting:
                    return "Settings";
                case ToolbarItemType.DisconnectGoogleDrive:
                    return "Disconnect";
                default:
                    return type.ToString();
            }
        }

        #endregion Toolbar

        #region Navigation and Accessibility

        /// <summary>
        /// Runs when the user goes back; pops this page unless a page overrides it.
        /// </summary>
        public virtual async Task OnBack()
        {
            await AppNavigation.PopCurrentPage();
        }

        /// <summary>
        /// Sets how screen readers read the page's elements; pages override it as needed.
        /// </summary>
        public virtual void InitialiseAccessibility()
        {
        }

        #endregion Navigation and Accessibility
    }
}

/*
 * Describes one menu entry as a bindable view model, with its label, text style, icon, borders,
 * automation id and tap command. Settable properties go through SetProperty, and the three inputs
 * to the computed ImageSource also re-announce it. Static factories build ready-made entries that
 * open a web link, push a new page of type T, wrap a given command, or form separator and title
 * rows. Icon resource names given to the factories are resolved through ResourceUtilities before
 * being stored.
 */
using PRIBEZA.App.Controls;
using PRIBEZA.App.Utilities;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Menus
{
    public class MenuItemViewModel : BaseViewModel<MenuItemViewModel>
    {
        #region Fields

        /// <summary>
        /// MakeAutomationId appends this so every non-blank id ends with the same marker.
        /// </summary>
        private const string ID_SUFFIX = "_MenuItem";

        private string _automationId;
        private string _enabledImageSource;
        private string _disabledImageSource;
        /// <summary>
        /// Starts true, so a new item shows its enabled icon until it is marked unavailable.
        /// </summary>
        private bool _isAvailable = true;
        private bool _isExternalLink;
        private bool _isGroupItem;
        private MenuItemTextStyle _itemTextStyle;
        private string _name;
        private ICommand _tapCommand;
        private bool _hasBottomBorder;
        private bool _hasTopBorder;

        #endregion Fields

        #region Constructors

        public MenuItemViewModel()
        {
            ItemTextStyle = MenuItemTextStyle.Default;
        }

        #endregion Constructors

        #region Properties

        public string AutomationId
        {
            get => _automationId;
            // The value is normalized before storing, so reading it back can differ from what was
            // set: "Help" reads as "Help_MenuItem".
            set => SetProperty(ref _automationId, MakeAutomationId(value));
        }

        /// <summary>
        /// Falls back to the enabled icon whenever no disabled icon exists. With IsAvailable false
        /// and DisabledImageSource "off" this gives "off", but with a blank DisabledImageSource it
        /// gives EnabledImageSource.
        /// </summary>
        public string ImageSource => IsAvailable || string.IsNullOrWhiteSpace(DisabledImageSource)
            ? EnabledImageSource
            : DisabledImageSource;

        public string EnabledImageSource
        {
            get => _enabledImageSource;
            // The callback re-announces ImageSource, because that computed property reads this
            // field.
            set => SetProperty(ref _enabledImageSource, value, (oldValue, newValue) => TriggerPropertyChanged(nameof(ImageSource)));
        }

        public string DisabledImageSource
        {
            get => _disabledImageSource;
            set => SetProperty(ref _disabledImageSource, value, (oldValue, newValue) => TriggerPropertyChanged(nameof(ImageSource)));
        }

        public bool IsExternalLink
        {
            get => _isExternalLink;
            set => SetProperty(ref _isExternalLink, value);
        }

        public bool IsGroupItem
        {
            get => _isGroupItem;
            set => SetProperty(ref _isGroupItem, value);
        }

        public MenuItemTextStyle ItemTextStyle
        {
            get => _itemTextStyle;
            set => SetProperty(ref _itemTextStyle, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public ICommand TapCommand
        {
            get => _tapCommand;
            set => SetProperty(ref _tapCommand, value);
        }

        public bool HasBottomBorder
        {
            get => _hasBottomBorder;
            set => SetProperty(ref _hasBottomBorder, value);
        }

        public bool HasTopBorder
        {
            get => _hasTopBorder;
            set => SetProperty(ref _hasTopBorder, value);
        }

        public bool IsAvailable
        {
            get => _isAvailable;
            // Availability chooses which icon is shown, so it re-announces ImageSource just as the
            // image setters do.
            set => SetProperty(ref _isAvailable, value, (oldValue, newValue) => TriggerPropertyChanged(nameof(ImageSource)));
        }

        /// <summary>
        /// Only the generic factory sets this, and nothing in this class calls it, so IsAvailable
        /// changes only when it is assigned directly.
        /// </summary>
        public Func<bool> CheckAvailability { get; set; }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Keeps the suffix exactly once: "Help" becomes "Help_MenuItem", "Help_MenuItem" is
        /// returned unchanged, and null, empty or whitespace gives null. The EndsWith check comes
        /// first, so assigning an id that already has the suffix never doubles it.
        /// </summary>
        string MakeAutomationId(string value)
        {
            if (value?.EndsWith(ID_SUFFIX) == true)
            {
                return value;
            }

            if (!string.IsNullOrWhiteSpace(value))
            {
                return value + ID_SUFFIX;
            }

            return null;
        }

        /// <summary>
        /// Builds an entry that opens htmlLink in the in-app browser. Only the enabled icon is set,
        /// so ImageSource always returns it.
        /// </summary>
        public static MenuItemViewModel MakeMenuItem(string name, string imageResourceName, string htmlLink, ICommand tapCommand = null, string automationId = null, bool isExternalLink = false, bool isGroupItem = false, bool hasBottomBorder = false, bool shouldDismissModal = false)
        {
            var imageSource = string.IsNullOrWhiteSpace(imageResourceName) ? null : ResourceUtilities.GetResourceValue<string>(imageResourceName);
            // On a tap the optional extra command runs first, then the modal is popped if
            // requested. That pop is awaited before the browser opens.
            var command = new Command(async () =>
            {
                tapCommand?.Execute(null);
                if(shouldDismissModal)
                {
                    await AppNavigation.PopModal(true);
                }
                await AppNavigation.OpenInAppBrowser(htmlLink);
            });

            return new MenuItemViewModel
            {
                Name = name,
                ItemTextStyle = MenuItemTextStyle.Default,
                TapCommand = command,
                AutomationId = automationId,
                EnabledImageSource = imageSource,
                IsExternalLink = isExternalLink,
                IsGroupItem = isGroupItem,
                HasBottomBorder = hasBottomBorder,
            };
        }

        /// <summary>
        /// Builds an entry that navigates to a new page of type T, which needs a parameterless
        /// constructor so the command can create it.
        /// </summary>
        public static MenuItemViewModel MakeMenuItem<T>(string name, string enabledImageResourceName, string disabledImageResourceName = null, Func<bool> checkAvailability = null, ICommand tapCommand = null, string automationId = null, bool isExternalLink = false, bool isGroupItem = false, bool hasBottomBorder = false, bool hasTopBorder = false, bool isModal = false, bool pushPageDismissModal = false) where T : CustomContentPage, new()
        {
            var enabledImageSource = string.IsNullOrWhiteSpace(enabledImageResourceName) ? null : ResourceUtilities.GetResourceValue<string>(enabledImageResourceName);
            var disabledImageSource = string.IsNullOrWhiteSpace(disabledImageResourceName) ? null : ResourceUtilities.GetResourceValue<string>(disabledImageResourceName);
            var command = new Command(async () =>
            {
                tapCommand?.Execute(null);
                // A new T is created on every tap, and only in the branch that is chosen.
                // pushPageDismissModal takes precedence over isModal, and when both are false the
                // page is pushed normally.
                await (pushPageDismissModal ? AppNavigation.PushPageDismissModal(new T()) : isModal ? AppNavigation.PushModal(new T()) : AppNavigation.PushPage(new T()));
            });

            return new MenuItemViewModel
            {
                Name = name,
                ItemTextStyle = MenuItemTextStyle.Default,
                TapCommand = command,
                AutomationId = automationId,
                EnabledImageSource = enabledImageSource,
                DisabledImageSource = disabledImageSource,
                CheckAvailability = checkAvailability,
                IsExternalLink = isExternalLink,
                IsGroupItem = isGroupItem,
                HasTopBorder = hasTopBorder,
                HasBottomBorder = hasBottomBorder
            };
        }

        /// <summary>
        /// Uses the given command as it is, with no navigation added, so a null tapCommand leaves
        /// the entry with no tap action.
        /// </summary>
        public static MenuItemViewModel MakeMenuItem(string name, string imageResourceName, ICommand tapCommand, string automationId = null, bool isExternalLink = false, bool isGroupItem = false, bool hasBottomBorder = false)
        {
            var imageSource = string.IsNullOrWhiteSpace(imageResourceName) ? null : ResourceUtilities.GetResourceValue<string>(imageResourceName);

            return new MenuItemViewModel
            {
                Name = name,
                ItemTextStyle = MenuItemTextStyle.Default,
                TapCommand = tapCommand,
                AutomationId = automationId,
                EnabledImageSource = imageSource,
                IsExternalLink = isExternalLink,
                IsGroupItem = isGroupItem,
                HasBottomBorder = hasBottomBorder,
            };
        }

        /// <summary>
        /// A Separator-styled row with no name, icon or automation id, though a tap command can
        /// still be attached.
        /// </summary>
        public static MenuItemViewModel MakeMenuItemSeparator(ICommand tapCommand = null)
        {
            return new MenuItemViewModel
            {
                Name = null,
                ItemTextStyle = MenuItemTextStyle.Separator,
                TapCommand = tapCommand,
                AutomationId = null,
                EnabledImageSource = null,
                IsExternalLink = false,
                IsGroupItem = false,
                HasBottomBorder = false,
            };
        }

        /// <summary>
        /// A Title-styled heading row with no icon or automation id.
        /// </summary>
        public static MenuItemViewModel MakeMenuTitle(string name, ICommand tapCommand = null, bool hasBottomBorder = false)
        {
            return new MenuItemViewModel
            {
                Name = name,
                ItemTextStyle = MenuItemTextStyle.Title,
                TapCommand = tapCommand,
                AutomationId = null,
                EnabledImageSource = null,
                IsExternalLink = false,
                IsGroupItem = false,
                HasBottomBorder = hasBottomBorder
            };
        }

        #endregion Methods
    }
}

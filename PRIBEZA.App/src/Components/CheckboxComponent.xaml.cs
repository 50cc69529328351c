/*
 * A checkbox control built from the named XAML elements GridContainer, Checkbox and Row. Screen
 * readers see it as one tappable element: the grid is exposed and the inner checkbox and row are
 * hidden. When the title, description, accessibility settings or checked state change,
 * OnPropertyChanged rebuilds the spoken label from the row's grouped text plus the checked state.
 * CheckedCommand toggles IsChecked only while the control is enabled.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PRIBEZA.App.Components.Base;
using PRIBEZA.App.Effects;
using System.Runtime.CompilerServices;
namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckboxComponent : BaseUserInputComponent
    {
        public CheckboxComponent()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it touches named XAML elements that exist
            // only after that call.
            InitialiseAccessibility();
        }

        private void InitialiseAccessibility()
        {
            AutomationProperties.SetIsInAccessibleTree(GridContainer, true);
            // Hiding the inner checkbox and the row keeps the reader from announcing the same
            // content again alongside the grid, which carries the combined name.
            AutomationProperties.SetIsInAccessibleTree(Checkbox, false);
            // The tappable effect goes on the grid, since the grid is the only part of this
            // control left in the accessible tree.
            GridContainer.Effects.Add(new AccessibilityTappableEffect());
            Row.IsInAccessibleTree = false;
        }

        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            try
            {
                // The base call runs first, so bindable values are already stored before the label
                // is rebuilt from them.
                base.OnPropertyChanged(propertyName);
                if (propertyName == TitleProperty.PropertyName ||
                    propertyName == DescriptionProperty.PropertyName ||
                    propertyName == AccessibilitySettingsProperty.PropertyName ||
                    propertyName == IsCheckedProperty.PropertyName)
                {
                    // Reads the inner Checkbox, not this component's IsChecked. For example,
                    // grouped text "Accept terms" on a checked box gives the label "Accept terms
                    // Checked.".
                    var _checked = Checkbox.IsChecked ? "Checked" : "Unchecked";
                    AccessibilityText = Row.GroupedAccessibilityText + " " + _checked + ".";
                    AutomationProperties.SetName(GridContainer, AccessibilityText);
                }
                if (propertyName == AutomationIdProperty.PropertyName)
                {
                    // Derives the child's id from this component's id, so "Terms" becomes
                    // "Terms_Checkbox".
                    Checkbox.AutomationId = AutomationId + "_Checkbox";
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so a failed label update does not escape the
                // property setter that triggered it.
                Utilities.ServiceUtilities.Logging.LogError(e);
            }
        }

        #region PADDING

        public static BindableProperty PaddingProperty = BindableProperty.Create(
            propertyName: "Padding",
            returnType: typeof(Thickness),
            declaringType: typeof(CheckboxComponent),
            defaultValue: default(Thickness),
            defaultBindingMode: BindingMode.TwoWay);

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        #endregion

        #region MARGIN

        public static BindableProperty MarginProperty = BindableProperty.Create(
            propertyName: "Margin",
            returnType: typeof(Thickness),
            declaringType: typeof(CheckboxComponent),
            defaultValue: default(Thickness),
            defaultBindingMode: BindingMode.TwoWay);

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        #endregion

        #region Title

        public static BindableProperty TitleProperty = BindableProperty.Create(
            propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(CheckboxComponent),
            defaultValue: default(string),
            propertyChanged: OnTitleChanging,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Assigns the incoming value back through Title, which already holds it once this callback
        /// runs.
        /// </summary>
        public static void OnTitleChanging(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((CheckboxComponent)bindable).Title = (string)newvalue;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        #endregion

        #region Description

        public static BindableProperty DescriptionProperty = BindableProperty.Create(
            propertyName: "Description",
            returnType: typeof(string),
            declaringType: typeof(CheckboxComponent),
            defaultValue: default(string),
            propertyChanged: OnDescriptionChanging,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Assigns the incoming value back through Description, which already holds it once this
        /// callback runs.
        /// </summary>
        public static void OnDescriptionChanging(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((CheckboxComponent)bindable).Description = (string)newvalue;
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        #endregion

        #region IsChecked

        public static BindableProperty IsCheckedProperty = BindableProperty.Create(
            propertyName: nameof(IsChecked),
            returnType: typeof(bool),
            declaringType: typeof(CheckboxComponent),
            defaultBindingMode: BindingMode.TwoWay);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// Being expression-bodied, this getter builds a new Command on every read.
        /// </summary>
        public ICommand CheckedCommand =>
            new Command(() =>
            {
                // While the control is disabled, taps leave IsChecked as it is.
                if (IsEnabled)
                {
                    // Setting IsChecked raises a property change, which reaches OnPropertyChanged
                    // and refreshes the accessibility label.
                    IsChecked = !IsChecked;
                }
            });

        #endregion
    }
}

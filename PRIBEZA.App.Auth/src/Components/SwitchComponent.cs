/*
 * Pairs a label with a CustomSwitch in a horizontal row and keeps the switch and the bindable
 * IsToggled in step in both directions. Text goes both to the label and to the switch's spoken
 * name.
 */
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Utilities;
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Components
{
    /// <summary>
    /// A text with a switch beside it; IsToggled binds both ways.
    /// </summary>
    internal class SwitchComponent : BaseComponent
    {
        #region Bindable Properties
        internal static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchComponent), propertyChanged: (bindable, oldValue, newValue) =>
        {
            var component = (SwitchComponent)bindable;
            component._label.Text = (string)newValue;
            AutomationProperties.SetName(component._switch, (string)newValue);
        });

        /// <summary>
        /// Two-way by default, so a flip by the user reaches a bound view model without setting a
        /// binding mode; the callback pushes model changes down to the switch.
        /// </summary>
        internal static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchComponent), false, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) => ((SwitchComponent)bindable)._switch.IsToggled = (bool)newValue);
        #endregion

        #region Fields
        private readonly CustomLabel _label;
        private readonly CustomSwitch _switch;
        #endregion

        #region Constructor
        internal SwitchComponent()
        {
            _label = new CustomLabel
            {
                TextColor = Color.FromHex("#333333"),
                FontSize = ServiceUtilities.Font.GetNamedSize(NamedSize.Medium),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Hidden from screen readers because its text already names the switch.
            AutomationProperties.SetIsInAccessibleTree(_label, false);

            _switch = new CustomSwitch
            {
                OnColor = Color.FromHex("#0E8387"),
                VerticalOptions = LayoutOptions.Center
            };
            // Writes the user's flip back up; this does not loop with the callback because
            // bindable properties raise no change when the new value equals the old one.
            _switch.Toggled += (sender, e) => IsToggled = e.Value;

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _label, _switch }
            };
        }
        #endregion

        #region Properties
        internal string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        internal bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }
        #endregion
    }
}

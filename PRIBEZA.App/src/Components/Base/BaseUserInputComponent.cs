using PRIBEZA.App.Common;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PRIBEZA.App.Components.Base
{
    /// <summary>
    /// Base of the components that take input. It holds the field's error text and valid flag and
    /// moves the component to the Normal, Error or Disabled visual state as they change.
    /// </summary>
    public class BaseUserInputComponent : BaseComponent
    {
        public static readonly Color DISABLED_BACKGROUND_COLOR = Color.FromHex("#EEEEEE");
        public static readonly Color DISABLED_TEXT_COLOR = Color.FromHex("#666666");
        public static readonly Color ERROR_COLOR = Color.FromHex("#9F173F");
        public static readonly Color SUCCESS_COLOR = Color.FromHex("#0E8387");
        public static readonly Color WARNING_COLOR = Color.FromHex("#C65B00");

        public static readonly BindableProperty ErrorTextProperty =
            BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(BaseUserInputComponent), string.Empty);

        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(BaseUserInputComponent), true);

        /// <summary>
        /// The message shown under the field while it is invalid.
        /// </summary>
        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Moves the component to the visual state that matches its enabled and valid flags.
        /// </summary>
        protected virtual void ChangeVisualState()
        {
            var state = !IsEnabled ? States.Disabled : !IsValid ? States.Error : States.Normal;
            VisualStateManager.GoToState(this, state.ToString());
        }

        /// <summary>
        /// A label showing ErrorText while the field is invalid.
        /// </summary>
        protected Label CreateErrorLabel()
        {
            var errorLabel = new Label { FontSize = 12, TextColor = ERROR_COLOR };
            errorLabel.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            errorLabel.SetBinding(IsVisibleProperty, new Binding(nameof(IsValid), source: this, converter: new Converters.NotConverter()));
            return errorLabel;
        }

        /// <summary>
        /// Makes the input view a screen reader item named by the component's property of the
        /// given name, such as its value.
        /// </summary>
        protected void InitialiseInputFieldAccessibility(View inputView, string propertyName)
        {
            AutomationProperties.SetIsInAccessibleTree(inputView, true);
            inputView.SetBinding(AutomationProperties.NameProperty, new Binding(propertyName, source: this));
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == IsValidProperty.PropertyName || propertyName == IsEnabledProperty.PropertyName)
            {
                ChangeVisualState();
            }
        }
    }
}

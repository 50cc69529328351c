/*
 * Wraps an inner slider and a label in a reusable input component. Minimum and Maximum are copied
 * onto the inner slider by their change callbacks. The enabled state drives one visual state
 * shared by the component and the slider. The component's automation id is passed on to its child
 * views. Accessibility is set up once in the constructor, after the XAML elements exist.
 */
using System;

using PRIBEZA.App.Common;
using PRIBEZA.App.Components.Base;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SliderComponent : BaseUserInputComponent
    {
        /// <summary>
        /// Maximum is accepted only when it is greater than the current Minimum. For example, with
        /// Minimum 0, a Maximum of 0 fails validation, while 10 passes and is pushed to the inner
        /// slider. Minimum has no matching check.
        /// </summary>
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(
            nameof(Maximum), typeof(double), typeof(SliderComponent), null, BindingMode.TwoWay,
            (obj, max) => ((double) max) > ((SliderComponent) obj).Minimum,
            MaximumPropertyChanged);

        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SliderComponent), null, BindingMode.TwoWay,
                propertyChanged: OnMinimumChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(SliderComponent));


        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            nameof(Value), typeof(double), typeof(SliderComponent));


        public SliderComponent()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because it uses the InternalSlider element that
            // the XAML creates.
            InitialiseAccessibility();
        }


        public double Maximum
        {
            get => (double) GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public double Minimum
        {
            get => (double) GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double Value
        {
            get => (double) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }


        private void InitialiseAccessibility()
        {
            AutomationProperties.SetIsInAccessibleTree(InternalSlider, true);
            InitialiseInputFieldAccessibility(InternalSlider, "Value");
        }

        protected override void ChangeVisualState()
        {
            var state = Common.States.Normal;

            if (!IsEnabled)
            {
                state = Common.States.Disabled;
            }

            // The enum name is used as the visual state name. Both the component and the inner
            // slider go to it, so their styling stays in step.
            var groupName = state.ToString();
            VisualStateManager.GoToState(this, groupName);
            VisualStateManager.GoToState(InternalSlider, groupName);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            try
            {
                base.OnPropertyChanged(propertyName);
                // A null name signals that any property may have changed, so the visual state is
                // recalculated in that case too.
                if (propertyName == IsEnabledProperty.PropertyName
                    || propertyName == null)
                {
                    ChangeVisualState();
                }

                if (propertyName == AutomationIdProperty.PropertyName)
                {
                    // Child ids are built from the component's id, e.g. "Volume" gives
                    // "Volume_Label" and "Volume_Slider".
                    SliderLabel.AutomationId = AutomationId + "_Label";
                    InternalSlider.AutomationId = AutomationId + "_Slider";
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so a property notification never passes an
                // exception up to its caller.
                Logging.LogError(e);
            }
        }

        /// <summary>
        /// Forwards the accepted maximum to the inner slider; it runs only after validation has
        /// passed.
        /// </summary>
        private static void MaximumPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SliderComponent) bindable).InternalSlider.Maximum = (double) newValue;
        }

        private static void OnMinimumChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((SliderComponent) bindable).InternalSlider.Minimum = (double) newValue;
        }
    }
}

/*
 * Adds bindable properties for the announced on and off texts and for the thumb and off-track
 * colours beside Switch's own OnColor. The class only stores these values with their defaults for
 * whatever reads them.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.Auth.Controls
{
    /// <summary>
    /// A switch with its own thumb and track colours for on and off, and the texts announced
    /// when it is toggled.
    /// </summary>
    internal class CustomSwitch : Switch
    {
        /// <summary>
        /// Defaults are the English words On and Off; set these to change what is announced.
        /// </summary>
        internal static readonly BindableProperty OnTextProperty = BindableProperty.Create(nameof(OnText), typeof(string), typeof(CustomSwitch), "On");

        internal static readonly BindableProperty OffTextProperty = BindableProperty.Create(nameof(OffText), typeof(string), typeof(CustomSwitch), "Off");

        internal static readonly BindableProperty OnThumbColorProperty = BindableProperty.Create(nameof(OnThumbColor), typeof(Color), typeof(CustomSwitch), Color.White);

        /// <summary>
        /// The off track defaults to light grey #CCCCCC and both thumbs default to white, so the
        /// thumb colour stays the same in both states unless set.
        /// </summary>
        internal static readonly BindableProperty OffColorProperty = BindableProperty.Create(nameof(OffColor), typeof(Color), typeof(CustomSwitch), Color.FromHex("#CCCCCC"));

        internal static readonly BindableProperty OffThumbColorProperty = BindableProperty.Create(nameof(OffThumbColor), typeof(Color), typeof(CustomSwitch), Color.White);

        internal string OnText
        {
            get => (string)GetValue(OnTextProperty);
            set => SetValue(OnTextProperty, value);
        }

        internal string OffText
        {
            get => (string)GetValue(OffTextProperty);
            set => SetValue(OffTextProperty, value);
        }

        internal Color OnThumbColor
        {
            get => (Color)GetValue(OnThumbColorProperty);
            set => SetValue(OnThumbColorProperty, value);
        }

        internal Color OffColor
        {
            get => (Color)GetValue(OffColorProperty);
            set => SetValue(OffColorProperty, value);
        }

        internal Color OffThumbColor
        {
            get => (Color)GetValue(OffThumbColorProperty);
            set => SetValue(OffThumbColorProperty, value);
        }
    }
}

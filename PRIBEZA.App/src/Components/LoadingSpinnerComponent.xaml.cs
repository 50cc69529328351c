/*
 * Shows a teal activity indicator over a grey layer inside this grid while IsLoading is true, and
 * hides it when IsLoading is false. Changes to the bindable IsLoading, whether set in code or
 * through a binding, reach ShowLoadingSpinner. That method builds the overlay on first use,
 * applies the background, switches visibility and running state together, and posts a Loading or
 * Finished Loading notice through Accessibility.
 */
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingSpinnerComponent : Grid
    {
        private ActivityIndicator _loadingSpinner;
        private StackLayout _spinnerStackLayout;
        /// <summary>
        /// Converted to a uniform Thickness, so the overlay reaches 40 units past each edge of its
        /// cell.
        /// </summary>
        private const int MARGIN = -40;
        private readonly Color _backgroundColor = Color.FromHex("CCCCCC");
        /// <summary>
        /// Alpha byte swapped into the background colour when TransparentBackground is set.
        /// </summary>
        private readonly string TRANSPARENT_CODE = "CC";

        public LoadingSpinnerComponent()
        {
            InitializeComponent();
        }

        private void ShowLoadingSpinner(bool value)
        {
            if (value && _loadingSpinner == null)
            {
                // initialize a new instance of ActivityIndicator when is loading is true and loadingspinner is null
                _loadingSpinner = new ActivityIndicator { VerticalOptions = LayoutOptions.CenterAndExpand, Color = Color.Teal };
                _spinnerStackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children = { _loadingSpinner },
                    Margin = MARGIN
                };

                // Built once and kept in row 0, column 0; later calls only show or hide it.
                Children.Add(_spinnerStackLayout, 0, 0);
            }

            if (_spinnerStackLayout != null)
            {
                // ToHex gives "#AARRGGBB", and Substring(3) keeps only RRGGBB, so the prefix
                // replaces just the alpha. TransparentBackground is read only here, so a change to
                // it shows at the next IsLoading change.
                _spinnerStackLayout.BackgroundColor = TransparentBackground ? Color.FromHex(TRANSPARENT_CODE + _backgroundColor.ToHex().Substring(3)) : _backgroundColor;
                _spinnerStackLayout.IsVisible = _loadingSpinner.IsRunning = value;
            }

            // The line above made IsRunning equal value, so this posts only when hiding an overlay
            // that exists, and never for one that was never shown.
            if (!value && _loadingSpinner != null && !_loadingSpinner.IsRunning)
            {
                // Loading has finished
                Accessibility.PostNotification($"Finished Loading");
            }
            else if (value && _loadingSpinner.IsRunning)
            {
                // Loading has started
                Accessibility.PostNotification($"Loading");
            }
        }

        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
            propertyName: "IsLoading",
            returnType: typeof(bool),
            declaringType: typeof(LoadingSpinnerComponent),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: IsLoadingPropertyChanged);

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set
            {
                SetValue(IsLoadingProperty, value);
                ShowLoadingSpinner(value);
            }
        }

        /// <summary>
        /// Bindings set the value without calling the CLR setter, so this routes them through
        /// IsLoading to update the overlay.
        /// </summary>
        private static void IsLoadingPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var customControl = (LoadingSpinnerComponent)bindable;
            customControl.IsLoading = (bool)newValue;
        }

        public bool TransparentBackground { get; set; }
    }
}

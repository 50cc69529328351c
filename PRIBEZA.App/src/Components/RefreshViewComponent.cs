/*
 * Nests a ScrollView inside a RefreshView and exposes what a page needs as bindable properties on
 * the component. A change handler, not a binding, pushes BodyContent into the ScrollView.
 * IsRefreshing is bound two-way to the RefreshView, so the pull gesture and the page share one
 * flag, and Command is bound one way. The two background colours go to different layers, the outer
 * RefreshView and the inner ScrollView.
 */
using PRIBEZA.App.Components.Base;
using System.Windows.Input;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    /// <summary>
    /// Scrolls its body content and runs Command when the user pulls down to refresh.
    /// </summary>
    public class RefreshViewComponent : BaseComponent
    {
        /// <summary>
        /// The handler writes into _scrollView, which its field initialiser creates before the
        /// constructor runs, so the field already exists whenever this handler can fire.
        /// </summary>
        public static readonly BindableProperty BodyContentProperty =
            BindableProperty.Create(nameof(BodyContent), typeof(View), typeof(RefreshViewComponent), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RefreshViewComponent)bindable)._scrollView.Content = (View)newValue);

        /// <summary>
        /// Two-way, so the true the RefreshView writes on a pull reaches the page, and a false
        /// written back by the page ends the refresh.
        /// </summary>
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(RefreshViewComponent), false, BindingMode.TwoWay);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(RefreshViewComponent), null);

        /// <summary>
        /// The colour under the content, seen when the content is shorter than the screen.
        /// </summary>
        public static readonly BindableProperty BottomBackgroundColorProperty =
            BindableProperty.Create(nameof(BottomBackgroundColor), typeof(Color), typeof(RefreshViewComponent), Color.Default);

        /// <summary>
        /// The colour behind the content, seen above it when it is pulled down.
        /// </summary>
        public static readonly BindableProperty TopBackgroundColorProperty =
            BindableProperty.Create(nameof(TopBackgroundColor), typeof(Color), typeof(RefreshViewComponent), Color.Default);

        private readonly ScrollView _scrollView = new ScrollView();

        public RefreshViewComponent()
        {
            var refreshView = new RefreshView { Content = _scrollView };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding(nameof(IsRefreshing), BindingMode.TwoWay, source: this));
            refreshView.SetBinding(RefreshView.CommandProperty, new Binding(nameof(Command), source: this));
            // The outer view takes BottomBackgroundColor and the inner ScrollView takes
            // TopBackgroundColor; swapping these bindings would swap which colour appears where.
            refreshView.SetBinding(BackgroundColorProperty, new Binding(nameof(BottomBackgroundColor), source: this));
            _scrollView.SetBinding(BackgroundColorProperty, new Binding(nameof(TopBackgroundColor), source: this));
            Content = refreshView;
        }

        public Color TopBackgroundColor
        {
            get => (Color)GetValue(TopBackgroundColorProperty);
            set => SetValue(TopBackgroundColorProperty, value);
        }

        public View BodyContent
        {
            get => (View)GetValue(BodyContentProperty);
            set => SetValue(BodyContentProperty, value);
        }

        public bool IsRefreshing
        {
            get => (bool)GetValue(IsRefreshingProperty);
            set => SetValue(IsRefreshingProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public Color BottomBackgroundColor
        {
            get => (Color)GetValue(BottomBackgroundColorProperty);
            set => SetValue(BottomBackgroundColorProperty, value);
        }
    }
}

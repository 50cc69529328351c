/*
 * Styles the MaterialToolbar of an AppCompat navigation page: navigation icon, its padding,
 * content description and click handler, plus title text, title colour and the title's accessible
 * description. The toolbar is rebuilt after every layout pass, and again when the current page's
 * BackButton changes once a layout has run. The renderer listens to the navigation page and to its
 * current page, moving the page listener when CurrentPage changes; _hasToolbarInitialised gates
 * the BackButton-driven updates and is cleared on each page change. Toolbar edits are queued on
 * the main thread, and a toolbar tap goes to CustomContentPage.OnBack or falls back to PopAsync.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Content.Res;
using AndroidX.AppCompat.Widget;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Droid.Renderers;
using Google.Android.Material.AppBar;
using System;
using System.ComponentModel;
using AndroidX.Core.View;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Android.Content.Res;
using Color = Android.Graphics.Color;
using View = Android.Views.View;
using PRIBEZA.App.Utilities.ServiceUtilities;
using DataObjects;
using Rg.Plugins.Popup.Extensions;
using PRIBEZA.App.Extensions;

[assembly: ExportRenderer(typeof(CustomNavigationPage), typeof(CustomNavigationPageRenderer))]
namespace PRIBEZA.App.Droid.Renderers
{
    public class CustomNavigationPageRenderer : NavigationPageRenderer
    {
        /// <summary>
        /// Element cast to CustomNavigationPage; compared with AppNavigation.MainNavigationPage to
        /// decide whether this stack is modal.
        /// </summary>
        private CustomNavigationPage _navigationPage;
        /// <summary>
        /// False until OnLayout has run; reset to false when CurrentPage changes, so BackButton
        /// changes wait for the next layout pass.
        /// </summary>
        private bool _hasToolbarInitialised;

        public CustomNavigationPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<NavigationPage> e)
        {
            try
            {
                base.OnElementChanged(e);

                // Removes the handlers from the detached element so it no longer drives this
                // renderer.
                if (e.OldElement != null)
                {
                    if (_navigationPage != null)
                    {
                        _navigationPage.CurrentPage.PropertyChanged -= OnCurrentPagePropertyChanged;
                        _navigationPage.PropertyChanged -= OnNavigationPagePropertyChanged;
                    }
                }

                if (e.NewElement != null)
                {
                    _navigationPage = e.NewElement as CustomNavigationPage;
                    _navigationPage.CurrentPage.PropertyChanged += OnCurrentPagePropertyChanged;
                    _navigationPage.PropertyChanged += OnNavigationPagePropertyChanged;
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Runs on every layout pass, so the toolbar styling is re-applied after the base renderer
        /// lays out its own toolbar.
        /// </summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            try
            {
                base.OnLayout(changed, left, top, right, bottom);
                UpdateToolbar();
                _hasToolbarInitialised = true;
            }
            catch (Java.Lang.Exception ex)
            {
                Logging.LogError(ex);
            }
        }
        private void OnNavigationPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Removing before adding keeps the current page from holding the same handler
                // twice.
                if (e.Is(NavigationPage.CurrentPageProperty) && _navigationPage != null)
                {
                    _navigationPage.CurrentPage.PropertyChanged -= OnCurrentPagePropertyChanged;
                    _navigationPage.CurrentPage.PropertyChanged += OnCurrentPagePropertyChanged;

                    // ensure reset for first page as it is buggy when a validation popup is shown
                    _hasToolbarInitialised = false;
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private void OnCurrentPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // BackButton changes are applied only after a layout has set up the toolbar.
                if (e.Is(CustomContentPage.BackButtonProperty) && _hasToolbarInitialised)
                {
                    UpdateToolbar();
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        private void UpdateToolbar()
        {
            try
            {
                if (_navigationPage != null)
                {
                    var page = _navigationPage.CurrentPage;
                    // Any navigation page other than the main one counts as modal, which selects
                    // the close icons and the black title.
                    var isModal = _navigationPage != AppNavigation.MainNavigationPage;
                    var toolbar = GetToolbar();
                    if (toolbar != null)
                    {
                        // The toolbar edits are posted to the main thread queue; page and isModal
                        // are captured now, at the time of the call.
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            UpdateNavigationIcon(toolbar, page, isModal);
                            UpdatePageTitle(toolbar, page, isModal);
                        });
                    }
                }
            }
            catch (Java.Lang.Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Returns the first direct child that is a MaterialToolbar, or null if none is found.
        /// </summary>
        private MaterialToolbar GetToolbar()
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child is MaterialToolbar toolbar)
                {
                    return toolbar;
                }
            }

            return null;
        }

        /// <summary>
        /// Chooses the icon, padding and spoken label from the resolved BackButtonIcon and attaches
        /// a fresh click listener on every call.
        /// </summary>
        private void UpdateNavigationIcon(MaterialToolbar toolbar, Page page, bool isModal)
        {
            // get back button icon
            var backButtonIcon = GetBackButtonIcon(page, isModal);

            int drawableID;
            Thickness buttonPadding;
            string backButtonContentDescription;

            // Padding is in device-independent units, e.g. Back uses 3.5 on the left and 7.5 on
            // the right, converted to pixels below.
            switch (backButtonIcon)
            {
                case BackButtonIcon.Back:
                    drawableID = Resource.Drawable.ic_backward;
                    buttonPadding = new Thickness(3.5, 0, 7.5, 0);
                    backButtonContentDescription = "Back";
                    break;
                case BackButtonIcon.Cancel:
                    drawableID = Resource.Drawable.ic_close_outline;
                    buttonPadding = new Thickness(1.5, 0, 7.5, 0);
                    backButtonContentDescription = "Back";
                    break;
                case BackButtonIcon.Close:
                    drawableID = Resource.Drawable.ic_close;
                    buttonPadding = new Thickness(3, 0, 7.5, 0);
                    backButtonContentDescription = "Close";
                    break;
                // None, or any other value, gives drawable -1, even 7.5 padding and an empty
                // description, so no icon is shown.
                default:
                    drawableID = -1;
                    buttonPadding = new Thickness(7.5, 0, 7.5, 0);
                    backButtonContentDescription = string.Empty;
                    break;
            }

            // set the button padding
            int left = CalculatePixels(buttonPadding.Left);
            // Top and bottom are 0 in every case, so only horizontal padding is applied.
            int top = CalculatePixels(buttonPadding.Top);
            int right = CalculatePixels(buttonPadding.Right);
            int bottom = CalculatePixels(buttonPadding.Bottom);

            toolbar.SetPadding(left, top, right, bottom);

            // Any ID above zero is loaded; the -1 from the default case yields null, which removes
            // the navigation icon.
            var backButtonDrawable = drawableID > 0 ?
                AppCompatResources.GetDrawable(Context, drawableID) :
                null;

            // set the icon
            toolbar.NavigationIcon = backButtonDrawable;

            // add the Accessibility content description
            toolbar.NavigationContentDescription = backButtonContentDescription;

            // add the intercept delegate
            toolbar.SetNavigationOnClickListener(new NavigationOnClickListener(_navigationPage));
        }

        /// <summary>
        /// Turns Default into a concrete icon and stores it back on the page, so later calls return
        /// the stored choice without deciding again. Example: a modal stack with one page gets
        /// Close, a deeper modal page gets Cancel, and a page on the main stack gets Back. A page
        /// that is not a CustomContentPage gets None.
        /// </summary>
        private BackButtonIcon GetBackButtonIcon(Page page, bool isModal)
        {
            if (page is CustomContentPage customContentPage)
            {
                if (customContentPage.BackButton == BackButtonIcon.Default)
                {
                    if (isModal)
                    {
                        if (_navigationPage.Navigation.NavigationStack.Count == 1)
                        {
                            customContentPage.BackButton = BackButtonIcon.Close;
                        }
                        else
                        {
                            customContentPage.BackButton = BackButtonIcon.Cancel;
                        }
                    }
                    else
                    {
                        customContentPage.BackButton = BackButtonIcon.Back;
                    }
                }
                return customContentPage.BackButton;
            }

            return BackButtonIcon.None;
        }

        /// <summary>
        /// dp to pixels through the display density; the cast truncates, e.g. 3.5 at density 1.5
        /// gives 5.25, which becomes 5.
        /// </summary>
        private int CalculatePixels(double value)
        {
            return (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, (float) value, Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Sets the title, the spoken description of the title view and a colour that depends on
        /// modality.
        /// </summary>
        private void UpdatePageTitle(MaterialToolbar toolbar, Page page, bool isModal)
        {
            // Color States for Title for modal and non-modal pages
            int[][] states =
            {
                new[] { Android.Resource.Attribute.StateEnabled }
            };

            // One enabled state mapped to one colour: black for modal stacks and 002341 for the
            // main stack.
            int[] textColors =
            {
                (int) (isModal ? Xamarin.Forms.Color.FromHex("000000").ToAndroid() : Xamarin.Forms.Color.FromHex("002341").ToAndroid())
            };

            // A null title becomes empty, and the toolbar is assigned only when the text actually
            // differs.
            var title = page.Title ?? string.Empty;
            if (toolbar.Title != title)
            {
                toolbar.Title = title;
            }

            // Takes the first AppCompatTextView child as the title view and stops after it.
            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                var textView = toolbar.GetChildAt(i);
                if (textView is AppCompatTextView appCompatTextView)
                {
                    var accessibleTitle = title;
                    // Blank titles skip the accessibility transform and are used as they are.
                    if (!string.IsNullOrWhiteSpace(accessibleTitle))
                    {
                        // Apply the title accessibility if one exists
                        if (page is CustomContentPage customContentPage && customContentPage.TitleAccessibilitySettings != null)
                        {
                            accessibleTitle = accessibleTitle.ApplyAccessibility(customContentPage.TitleAccessibilitySettings);
                        }
                    }

                    if (appCompatTextView.ContentDescription != accessibleTitle)
                    {
                        appCompatTextView.ContentDescription = accessibleTitle;
                    }
                    break;
                }
            }

            // The colour list is rebuilt and applied on every call, because modality can differ
            // between calls.
            toolbar.SetTitleTextColor(new ColorStateList(states, textColors));
        }

        /// <summary>
        /// Derives from Java.Lang.Object so that Android can hold it as a native click listener.
        /// </summary>
        private class NavigationOnClickListener : Java.Lang.Object, View.IOnClickListener
        {
            private readonly NavigationPage _navigationPage;

            public NavigationOnClickListener(NavigationPage navigationPage)
            {
                try
                {
                    _navigationPage = navigationPage;
                }
                catch (Java.Lang.Exception ex)
                {
                    Logging.LogError(ex);
                }
            }

            public void OnClick(View view)
            {
                try
                {
                    if (_navigationPage != null)
                    {
                        // A CustomContentPage decides its own back behaviour; any other page is
                        // popped, and the task is not awaited, so OnClick returns before the pop
                        // completes.
                        if (_navigationPage.CurrentPage is CustomContentPage customContentPage)
                        {
                            customContentPage.OnBack();
                        }
                        else
                        {
                            _navigationPage.PopAsync();
                        }
                    }
                }
                catch (Java.Lang.Exception ex)
                {
                    Logging.LogError(ex);
                }
            }
        }
    }
}

/*
 * Overlays an activity indicator and a content view in the same grid cell, and switches between
 * them as Loading changes. The Loading changing callback calls ShowLoading or ShowContent, and
 * both queue their child changes on the main thread. Assigning a different Content sets
 * ReloadContent, so the next ShowContent clears every child except the indicator and adds the new
 * view. ForceReloadContent forces that swap on every show. Each helper logs its exceptions and
 * does not rethrow them.
 */
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Extensions;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using System;
using Xamarin.Forms;

namespace PRIBEZA.App.Components
{
    public class LoadingContainerComponent : Grid
    {
        public static BindableProperty LoadingProperty = BindableProperty.Create(nameof(Loading), typeof(bool), typeof(LoadingContainerComponent), true, BindingMode.OneWay, propertyChanging: OnLoadingChanging);
        /// <summary>
        /// Runs before the new value is stored. The queued work reads Content and the flags, not
        /// Loading, so the timing does not matter.
        /// </summary>
        private static void OnLoadingChanging(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != null)
            {
                if ((bool)newValue)
                    (bindable as LoadingContainerComponent).ShowLoading();
                else
                    (bindable as LoadingContainerComponent).ShowContent();
            }
        }
        public bool Loading
        {
            get { return (bool)GetValue(LoadingProperty); }
            set { SetValue(LoadingProperty, value); }
        }

        public static BindableProperty ForceReloadContentProperty = BindableProperty.Create(nameof(ForceReloadContent), typeof(bool), typeof(LoadingContainerComponent), default(bool), BindingMode.OneWay);
        public bool ForceReloadContent
        {
            get { return (bool)GetValue(ForceReloadContentProperty); }
            set { SetValue(ForceReloadContentProperty, value); }
        }

        public static BindableProperty LoadingIndicatorVerticalPositionProperty = BindableProperty.Create(nameof(LoadingIndicatorVerticalPosition), typeof(LoadingIndicatorVerticalPositionType), typeof(LoadingContainerComponent), LoadingIndicatorVerticalPositionType.Center, BindingMode.OneWay);
        public LoadingIndicatorVerticalPositionType LoadingIndicatorVerticalPosition
        {
            get { return (LoadingIndicatorVerticalPositionType)GetValue(LoadingIndicatorVerticalPositionProperty); }
            set { SetValue(LoadingIndicatorVerticalPositionProperty, value); }
        }

        public static BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(LoadingContainerComponent), new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand }, BindingMode.OneWay, propertyChanging: OnContentChanging);
        private static void OnContentChanging(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as LoadingContainerComponent).ReloadContent = oldValue != newValue;
        }
        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// Created once in the constructor. It is added and removed as a child, never replaced.
        /// </summary>
        private View LoadingIndicator { get; set; }
        /// <summary>
        /// True means the next ShowContent must rebuild the content child. The constructor and
        /// OnContentChanging set it, and a rebuild clears it.
        /// </summary>
        private bool ReloadContent { get; set; }

        public LoadingContainerComponent()
        {
            try
            {
                HorizontalOptions = LayoutOptions.FillAndExpand;
                VerticalOptions = LayoutOptions.FillAndExpand;

                // One star row and one star column, so the indicator and the content both sit in
                // cell (0,0) and overlap.
                RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                LoadingIndicator = new CustomActivityIndicator { Color = Theme.PrimaryColour, IsRunning = true };
                // This runs with the default position, before any XAML value is applied.
                // AddLoadingIndicator skips a view that is already a child, so a later
                // LoadingIndicatorVerticalPosition only takes effect after the indicator is
                // removed and added again.
                AddLoadingIndicator();

                // Content is not a child yet, so the first ShowContent must add it.
                ReloadContent = true;

                // Loading defaults to true, so a new instance normally starts on the ShowLoading
                // path.
                if (Loading)
                    ShowLoading();
                else
                    ShowContent();
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void ShowContent()
        {
            try
            {
                // Queued work runs after this call returns, in the order it was queued. So Loading
                // true then false ends with the content shown.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        if (ReloadContent || ForceReloadContent)
                        {
                            // Removing first stops the old content view staying in the cell
                            // underneath the new one.
                            RemoveContent();
                            AddContent();
                            ReloadContent = false;
                        }

                        // ShowLoading may have hidden the content, so it is made visible again
                        // before the indicator is removed.
                        Content.IsVisible = true;
                        RemoveLoadingIndicator();
                    }
                    catch (Exception ex)
                    {
                        ex.LogError();
                    }
                });
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void ShowLoading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    AddLoadingIndicator();

                    // The content stays a child but is hidden. Returning to it needs no rebuild
                    // unless a reload is flagged.
                    Content.IsVisible = false;
                }
                catch (Exception ex)
                {
                    ex.LogError();
                }
            });
        }

        private void AddLoadingIndicator()
        {
            try
            {
                // Prevents adding the same view twice. The position is applied only when the
                // indicator is added.
                if (!Children.Contains(LoadingIndicator))
                {
                    LoadingIndicator.HorizontalOptions = LayoutOptions.Center;

                    switch (LoadingIndicatorVerticalPosition)
                    {
                        case LoadingIndicatorVerticalPositionType.Top:
                            LoadingIndicator.VerticalOptions = LayoutOptions.Start;
                            // A top-placed indicator also gets a margin of 10 so it doesn't touch
                            // the edge.
                            LoadingIndicator.Margin = new Thickness(10);
                            break;

                        case LoadingIndicatorVerticalPositionType.Bottom:
                            LoadingIndicator.VerticalOptions = LayoutOptions.End;
                            break;

                        case LoadingIndicatorVerticalPositionType.Center:
                        // Any other value of the enum falls back to the centred position.
                        default:
                            LoadingIndicator.VerticalOptions = LayoutOptions.Center;
                            break;
                    }

                    Children.Add(LoadingIndicator, 0, 0);
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void RemoveLoadingIndicator()
        {
            try
            {
                Children.Remove(LoadingIndicator);
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void AddContent()
        {
            try
            {
                if (!Children.Contains(Content))
                {
                    // Column 0, row 0: the same cell as the indicator.
                    Children.Add(Content, 0, 0);
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        private void RemoveContent()
        {
            try
            {
                // Walks backwards so that RemoveAt doesn't shift indices still to be visited. With
                // [indicator, A, B], i=2 removes B, i=1 removes A and i=0 keeps the indicator.
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    if (Children[i] != LoadingIndicator)
                    {
                        Children.RemoveAt(i);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogError();
            }
        }

        /// <summary>
        /// Chooses where AddLoadingIndicator places the indicator vertically: Start, Center or End.
        /// </summary>
        public enum LoadingIndicatorVerticalPositionType
        {
            Top = 0,
            Center = 1,
            Bottom = 2
        }
    }
}

/*
 * Popup page base that sizes its Container frame by orientation and reports analytics screen-view
 * and screen-load events. On appearing, it sends a screen-view event and, only if that succeeds,
 * sends the load time measured by AnalyticsScreenTimer. The analytics context is built each time
 * from the overridable screen name, feature name and extra parameters. PageTitle and ViewModel
 * raise property change notifications so bindings can follow them.
 */
using PRIBEZA.App.Contracts;
using PRIBEZA.App.Controls;
using PRIBEZA.App.Models;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRIBEZA.App.Views.Common
{
    public class BasePopupPage<TViewModel> : CustomPopupPage, IAnalyticsContext
        where TViewModel : BaseViewModel<TViewModel>, IPopup
    {
        private readonly PopupPageType _popupPageType;


        /// <summary>
        /// Share of the page width the Container fills in portrait: 0.45 on tablets and 0.9
        /// elsewhere.
        /// </summary>
        private double _portraitWidthPercentage = DeviceUtilities.IsTablet ? 0.45 : 0.9;
        /// <summary>
        /// Margin fraction for each side, so the two sides and the container add up to the full
        /// width; 0.9 gives 0.05 per side.
        /// </summary>
        private double _portraitPaddingPercentage => (1 - _portraitWidthPercentage) / 2;

        public CustomFrame Container { get; set; }

        private string _pageTitle;
        private TViewModel _viewModel;

        public BasePopupPage(PopupPageType popupPageType, Stopwatch analyticsScreenTimer = null)
        {
            // A caller may pass a timer it already started, so load time can include work done
            // before this page was built; otherwise timing starts at construction.
            AnalyticsScreenTimer = analyticsScreenTimer ?? Stopwatch.StartNew();
            HasSystemPadding = DeviceUtilities.IsAndroid;
            _popupPageType = popupPageType;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The load event depends on the view event succeeding; if the view fails, the timer
            // keeps running and no load time is sent.
            if (SendScreenView())
            {
                SendScreenLoad();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);

                // Only multi-orientation popups with a Container get their margins changed; other
                // pages keep their own layout.
                if (Container != null && _popupPageType == PopupPageType.MultiOrientation)
                {
                    if (width > height)
                    {
                        var dimensions = new List<double> { width, height };

                        var minValue = dimensions.Min();
                        var maxValue = dimensions.Max();
                        // In landscape the portrait share is scaled by height over width; at
                        // 800x400 this is 0.5, so a phone gets 0.45 and margins of 220 per side, a
                        // container 360 wide.
                        var percent = minValue / maxValue;

                        var newValue = _portraitWidthPercentage * percent;
                        Container.Margin = new Thickness((1 - newValue) / 2 * width, 20);
                    }
                    else
                    {
                        Container.Margin = new Thickness(_portraitPaddingPercentage * width, 20);
                    }

                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public Stopwatch AnalyticsScreenTimer { get; set; }

        public virtual string AnalyticsScreenName { get; set; }
        public virtual FeatureName AnalyticsFeatureName { get; set; }
        public virtual Dictionary<ParameterName, object> AnalyticsExtraParameters { get; set; }
        /// <summary>
        /// A delegate rather than a value, so the context is built at send time from the current
        /// property values.
        /// </summary>
        public Func<AnalyticsContext> AnalyticsContext => () => GetAnalyticsContext();

        public virtual AnalyticsContext GetAnalyticsContext()
        {
            try
            {
                // Without a non-blank screen name and a feature other than Default, no context is
                // built and null is returned.
                if (!string.IsNullOrWhiteSpace(AnalyticsScreenName) && AnalyticsFeatureName != FeatureName.Default)
                {
                    return new AnalyticsContext(this, AnalyticsScreenName, AnalyticsFeatureName, AnalyticsExtraParameters);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
            return null;
        }

        public virtual bool SendScreenView()
        {
            try
            {
                return AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return false;
            }
        }

        public virtual bool SendScreenLoad()
        {
            try
            {
                if (AnalyticsScreenTimer != null)
                {
                    AnalyticsScreenTimer.Stop();
                    var elapsedMilliseconds = AnalyticsScreenTimer.ElapsedMilliseconds;
                    // Clearing the timer means later appearances skip the load event, so it is
                    // sent at most once per timer.
                    AnalyticsScreenTimer = null;
                    return AnalyticsUtilities.SendScreenLoadEvent(AnalyticsContext, elapsedMilliseconds);
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
            return false;
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                OnPropertyChanged();
            }
        }

        public virtual TViewModel ViewModel
        {
            get { return _viewModel; }

            set
            {
                _viewModel = value;
                OnPropertyChanged();
            }
        }
    }
}

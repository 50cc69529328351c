/*
 * Base page that ties a typed view model to analytics screen timing. A stopwatch starts when the
 * page is constructed. On an appearance where the screen-view event is reported as sent, the
 * elapsed time goes out as a screen-load event and the timer is discarded, so load time is
 * reported at most once for each page instance. Screen names come from subclasses, and without one
 * no analytics context is built.
 */
using System;
using System.Diagnostics;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Configuration;
using PRIBEZA.App.Auth.Controls;
using PRIBEZA.App.Auth.Exceptions;
using PRIBEZA.App.Auth.ServiceClient.Implementations;
using PRIBEZA.App.Auth.Utilities;
using PRIBEZA.App.Auth.ViewModels;
using TinyMessenger;
using Xamarin.Essentials;
using Xamarin.Forms;
using PRIBEZA.App.Auth.Contracts;
using PRIBEZA.App.Auth.Models;

namespace PRIBEZA.App.Auth.Views
{
    class BaseContentPage<T> : CustomContentPage where T : BaseViewModel
    {
        private T _viewModel;

        internal BaseContentPage(bool hasNavigationBar = true)
        {
            try
            {
                // Started in the constructor, so the load time covers construction up to the first
                // appearance that sends a screen view.
                AnalyticsScreenTimer = Stopwatch.StartNew();
                // The back button is hidden on every page; a subclass chooses whether the
                // navigation bar is shown.
                NavigationPage.SetHasBackButton(this, false);
                NavigationPage.SetHasNavigationBar(this, hasNavigationBar);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                var sentScreenView = SendScreenView();
                // A load event is attempted only after the view event reports success.
                if (sentScreenView)
                {
                    SendScreenLoad();
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        internal virtual T ViewModel
        {
            get => _viewModel;
            set
            {
                // Casting to object compares references and ignores any overloaded equality on T,
                // so the notification fires only when a different instance is assigned.
                if ((object)_viewModel != (object)value)
                {
                    _viewModel = value;
                    OnPropertyChanged(nameof(ViewModel));
                }
            }
        }

        protected Stopwatch AnalyticsScreenTimer { get; private set; }

        /// <summary>
        /// Null unless a subclass overrides it, and then GetAnalyticsContext returns null.
        /// </summary>
        internal virtual string AnalyticsScreenName { get; }

        // this is used rather that setting context here directly because the messengers
        // need this to be a function that executes when the event is being sent because
        // the values in the context will actually change, so it needs to eb executed every
        // time the context is used
        internal Func<AnalyticsContext> AnalyticsContext => () => GetAnalyticsContext();

        internal virtual AnalyticsContext GetAnalyticsContext()
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(AnalyticsScreenName))
                {
                    return new AnalyticsContext(this, AnalyticsScreenName);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            return null;
        }

        internal virtual bool SendScreenView()
        {
            try
            {
                return AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
                return false;
            }
        }

        internal virtual bool SendScreenLoad()
        {
            try
            {
                if (AnalyticsScreenTimer != null)
                {
                    AnalyticsScreenTimer.Stop();
                    var elapsedMilliseconds = AnalyticsScreenTimer.ElapsedMilliseconds;
                    // Clearing the timer makes later calls return false. For example, a page that
                    // is shown, covered and shown again sends only the first load time.
                    AnalyticsScreenTimer = null;

                    return AnalyticsUtilities.SendScreenLoadEvent(elapsedMilliseconds);
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }

            return false;
        }
    }
}

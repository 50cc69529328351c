using PRIBEZA.App.Common;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using static PRIBEZA.App.Utilities.ServiceUtilities;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Every send method catches and logs its own exceptions and returns false instead of throwing.
    /// True comes only from the final Analytics.SendEvent call.
    /// </summary>
    public static class AnalyticsUtilities
    {
        /// <summary>
        /// Sends event to App Center analytics that the user has started the app
        /// </summary>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendAppStartUpEvent()
        {
            try
            {
                // Check if we have completed the app startup timer
                if (App.StartupTimer != null)
                {
                    // Stop timer and begin sending events
                    App.StartupTimer.Stop();
                    // Stopping first fixes the elapsed time, so the send itself is not counted.
                    long time = App.StartupTimer.ElapsedMilliseconds;
                    // Clearing the timer makes the startup event go out at most once. Later calls,
                    // and calls before a timer is set, return false. A failed send is not retried.
                    App.StartupTimer = null;

                    // Time is sent as a long count of milliseconds.
                    return SendEvent(FeatureName.AppStartUp, EventName.AppStartUp, new Dictionary<ParameterName, object>
                    {
                        { ParameterName.Time, time }
                    });
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has viewed a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendScreenViewEvent(Func<AnalyticsContext> analyticsContext)
        {
            try
            {
                // A null delegate, or one returning null, sends nothing and returns false. An
                // exception thrown inside the delegate is logged the same way.
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    return SendScreenViewEvent(context);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has viewed a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Analytics context of the screen view</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendScreenViewEvent(AnalyticsContext analyticsContext)
        {
            try
            {
                if (analyticsContext != null)
                {
                    // Going through the context overload merges the context's extra parameters
                    // into the screen view event.
                    return SendEvent(analyticsContext, EventName.ScreenView, new Dictionary<ParameterName, object>
                    {
                        { ParameterName.ScreenName, analyticsContext.ScreenName },
                        { ParameterName.ScreenClass, analyticsContext.ScreenClass }
                    });
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has viewed a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <param name="milliseconds">Time to load</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendScreenLoadEvent(Func<AnalyticsContext> analyticsContext, long milliseconds)
        {
            try
            {
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    return SendScreenLoadEvent(context, milliseconds);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has viewed a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Analytics context of the screen view</param>
        /// <param name="milliseconds">Time to load</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendScreenLoadEvent(AnalyticsContext analyticsContext, long milliseconds)
        {
            try
            {
                if (analyticsContext != null)
                {
                    // This sends by feature name only, so the context's extra parameters are not
                    // merged into screen load events.
                    return SendEvent(analyticsContext.FeatureName, EventName.ScreenLoad, new Dictionary<ParameterName, object>
                    {
                        { ParameterName.Time, milliseconds }
                    });
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user wants to refresh a the data of a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendPullToRefreshEvent(Func<AnalyticsContext> analyticsContext)
        {
            try
            {
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    // Send refresh event
                    return SendEvent(context, EventName.Refresh);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user wants to navigate away to an external destination
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <param name="action">Describes the link action that the user is about to execute</param>
        ///  <param name="parameters">Additional extra parameters that should be sent with the event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendExternalNavigationEvent(Func<AnalyticsContext> analyticsContext, string action, Dictionary<ParameterName, object> parameters = null)
        {
            try
            {
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    if (parameters == null)
                        parameters = new Dictionary<ParameterName, object>();

                    // Add modifies the caller's dictionary and throws if it already holds Action.
                    // Reusing one dictionary across calls therefore makes the second send log an
                    // error and return false.
                    parameters.Add(ParameterName.Action, action);

                    // Send external navigation event
                    return SendEvent(context, EventName.NavigateExternal, parameters);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that a feature has been enabled or disabled
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <param name="isEnabled">Determines if we are enabling or disabling a feature</param>
        /// <param name="type">Information on what the feature represents</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendEnabledEvent(Func<AnalyticsContext> analyticsContext, bool isEnabled, string type)
        {
            try
            {
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    // isEnabled only chooses between the Enabled and Disabled event names; type
                    // travels as the Type parameter.
                    EventName name = isEnabled ? EventName.Enable : EventName.Disable;
                    return SendEvent(context, name, new Dictionary<ParameterName, object>
                    {
                        { ParameterName.Type, type }
                    });
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has interacted with a screen/page/modal
        /// </summary>
        /// <param name="analyticsContext">Function that provides the data required to form the analytics context of the screen view event</param>
        /// <param name="name">The name of the event</param>
        /// <param name="parameters">Additional properties of the event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendEvent(Func<AnalyticsContext> analyticsContext, EventName name, Dictionary<ParameterName, object> parameters = null)
        {
            try
            {
                AnalyticsContext context = analyticsContext?.Invoke();
                if (context != null)
                {
                    return SendEvent(context, name, parameters);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has interacted with a screen/page/modal
        /// </summary>
        /// <param name="context">Analytics context of the screen view</param>
        /// <param name="name">The name of the event</param>
        /// <param name="parameters">Additional properties of the event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        static bool SendEvent(AnalyticsContext context, EventName name, Dictionary<ParameterName, object> parameters = null)
        {
            try
            {
                if (context != null)
                {
                    // A null dictionary is replaced by a new one so extras can still be merged.
                    if (parameters == null)
                        parameters = new Dictionary<ParameterName, object>();

                    // Merge cloud provided parameters into payload
                    if (context.ExtraParameters != null)
                    {
                        foreach (var parameter in context.ExtraParameters)
                        {
                            // Parameters passed in explicitly win over context extras with the
                            // same key.
                            if (!parameters.ContainsKey(parameter.Key))
                                parameters.Add(parameter.Key, parameter.Value);
                        }
                    }

                    return SendEvent(context.FeatureName, name, parameters);
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Sends event to App Center analytics that the user has interacted with a feature in the application
        /// </summary>
        /// <param name="feature">The feature the event relates to</param>
        /// <param name="name">The name of the event</param>
        /// <param name="parameters">Additional properties of the event</param>
        /// <returns>Success of sending the event to Analytics</returns>
        public static bool SendEvent(FeatureName feature, EventName name, Dictionary<ParameterName, object> parameters = null)
        {
            try
            {
                // Ensure the feature is also sent as an event property
                if (parameters == null)
                    parameters = new Dictionary<ParameterName, object>();

                // Add throws when Feature is already present, whether it came from the caller or
                // from context extras. The event is then dropped and false returned. The caller's
                // dictionary is changed in place.
                parameters.Add(ParameterName.Feature, feature);

                // Send the events to App Center
                return Analytics.SendEvent(name.GetDescription(), parameters.ToDictionary(GetParameterKey, GetParameterValue));
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
            return false;
        }

        /// <summary>
        /// Translates the event parameter enum into a string
        /// </summary>
        /// <param name="item">Parameter item</param>
        /// <returns>Name representation of the parameter</returns>
        static string GetParameterKey(KeyValuePair<ParameterName, object> item)
        {
            return item.Key.GetDescription();
        }

        /// <summary>
        /// Translates the event parameter value into a string description value
        /// </summary>
        /// <param name="item">Parameter item</param>
        /// <returns>Value of the parameter</returns>
        static object GetParameterValue(KeyValuePair<ParameterName, object> item)
        {
            // The enum check runs first, so an enum value is sent as its description even under
            // Period. An enum without a description keeps its enum value. A Period value is
            // otherwise cleaned: the em dash becomes a plain hyphen and word joiners (U+2060) are
            // removed. A null Period value throws there, dropping the event.
            if (item.Value is Enum en)
            {
                string description = en.GetDescription();
                if (description != null)
                {
                    return description;
                }
            }

            // Period is a special case when there can be non-word related content in the value
            if (item.Key == ParameterName.Period)
            {
                // Text clean up any minus characters that would be prefixed and suffixed
                return item.Value.ToString().Replace("—", "-").Replace("\u2060", string.Empty);
            }

            // Non-enum values under other keys reach the Analytics call as the original object.
            return item.Value;
        }

        /// <summary>
        /// Sets the enabled status for analytics in app center
        /// </summary>
        /// <param name="isEnabled">If analytics are enabled</param>
        public static void SetAnalyticsEnabled(bool isEnabled)
        {
            try
            {
                // A failure to change the setting is logged, not thrown.
                Analytics.SetEnabled(isEnabled);
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }
    }
}

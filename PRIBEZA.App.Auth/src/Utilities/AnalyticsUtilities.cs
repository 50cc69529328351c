using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Auth.Models;

namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// Sends Auth's analytics events through the app's analytics service.
    /// </summary>
    internal static class AnalyticsUtilities
    {
        private static AnalyticsContext _currentContext;

        internal static bool SendLoggedInEvent(AuthenticationType type, string source)
            => SendEvent(EventName.LoggedIn, new Dictionary<ParameterName, object> { { ParameterName.Type, type.GetDescription() }, { ParameterName.Source, source } });

        /// <summary>
        /// Sends a screen view for the context; false when there is no context. The screen is
        /// kept for the load event that follows.
        /// </summary>
        internal static bool SendScreenViewEvent(Func<AnalyticsContext> analyticsContext)
        {
            var context = analyticsContext?.Invoke();
            if (context == null)
            {
                return false;
            }

            _currentContext = context;
            return SendEvent(EventName.ScreenView, new Dictionary<ParameterName, object> { { ParameterName.ScreenName, context.ScreenName }, { ParameterName.ScreenClass, context.ScreenClass } });
        }

        /// <summary>
        /// Sends how long the last viewed screen took to load.
        /// </summary>
        internal static bool SendScreenLoadEvent(long elapsedMilliseconds)
            => SendEvent(EventName.ScreenLoad, new Dictionary<ParameterName, object> { { ParameterName.ScreenName, _currentContext?.ScreenName }, { ParameterName.Time, elapsedMilliseconds } });

        internal static bool SendExternalNavigationEvent(string action)
            => SendEvent(EventName.NavigateExternal, new Dictionary<ParameterName, object> { { ParameterName.ScreenName, _currentContext?.ScreenName }, { ParameterName.Action, action } });

        /// <summary>
        /// Sends the event by its description, with each parameter named by its description.
        /// </summary>
        internal static bool SendEvent(EventName eventName, Dictionary<ParameterName, object> parameters)
            => ServiceUtilities.Analytics?.SendEvent(eventName.GetDescription(), parameters.ToDictionary(x => x.Key.GetDescription(), x => x.Value)) == true;
    }
}

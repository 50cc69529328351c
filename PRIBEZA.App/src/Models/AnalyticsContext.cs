/*
 * Holds the screen and feature data attached to analytics events, plus optional extra parameters
 * keyed by ParameterName.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PRIBEZA.App.Models
{
    public class AnalyticsContext
    {
        public AnalyticsContext(Type type, string screenName, FeatureName featureName, Dictionary<ParameterName, object> extraParameters = null)
        {
            ScreenName = screenName;
            // ScreenClass comes from the type via GetName, not from screenName. Its private setter
            // keeps it fixed after construction.
            ScreenClass = type.GetName();
            FeatureName = featureName;
            // Stays null when no extra parameters are passed.
            ExtraParameters = extraParameters;
        }

        /// <summary>
        /// Passes the page's runtime type, so a derived page reports its own class. A null page
        /// throws here before the main constructor runs.
        /// </summary>
        public AnalyticsContext(Page page, string screenName, FeatureName featureName, Dictionary<ParameterName, object> extraParameters = null) : this(page.GetType(), screenName, featureName, extraParameters) { }

        public string ScreenClass { get; private set; }

        public string ScreenName { get; set; }
        public FeatureName FeatureName { get; set; }
        public Dictionary<ParameterName, object> ExtraParameters { get; set; }
    }
}

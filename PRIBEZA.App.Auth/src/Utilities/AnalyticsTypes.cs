/*
 * Enumerations naming analytics events and their parameters, each member carrying a Description
 * attribute with its lowercase snake_case string.
 */
using System;
using PRIBEZA.App.Auth.Attributes;

namespace PRIBEZA.App.Auth.Utilities
{
    /// <summary>
    /// ScreenLoad is pinned to zero and the rest count up, so BiometricsDisable is 6.
    /// </summary>
    enum EventName
    {
        [Description("screen_load")]
        ScreenLoad = 0,
        [Description("screen_view")]
        ScreenView,
        [Description("navigate_external")]
        NavigateExternal,
        [Description("status_update")]
        StatusUpdate,
        [Description("logged_in")]
        LoggedIn,
        [Description("biometrics_enable")]
        BiometricsEnable,
        [Description("biometrics_disable")]
        BiometricsDisable
    }

    /// <summary>
    /// Values follow declaration order, so inserting a member shifts every later number.
    /// </summary>
    enum ParameterName
    {
        [Description("screen_name")]
        ScreenName = 0,
        [Description("screen_class")]
        ScreenClass,
        [Description("feature")]
        Feature,
        [Description("type")]
        Type,
        [Description("source")]
        Source,
        [Description("action")]
        Action,
        [Description("time")]
        Time
    }
}

/*
 * Describes one alert button: its text, its style, and an optional callback that receives an
 * AnalyticsContext factory and an ActionCompletion.
 */
using System;

namespace PRIBEZA.App.Models
{
    public class AlertAction
    {
        /// <summary>
        /// With no arguments, Action is null, so callers must check it before invoking.
        /// </summary>
        public AlertAction(string text = "", AlertActionStyle style = AlertActionStyle.Default, Action<Func<AnalyticsContext>, ActionCompletion> action = null)
        {
            Text = text;
            Style = style;
            Action = action;
        }

        public string Text { get; set; }
        public AlertActionStyle Style { get; set; }
        public Action<Func<AnalyticsContext>, ActionCompletion> Action { get; set; }
    }
}

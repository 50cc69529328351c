using Xamarin.Forms;

namespace PRIBEZA.App.Utilities
{
    /// <summary>
    /// Calls leave the view untouched: no AutomationId is set, whatever id and suffix are passed.
    /// </summary>
    public class AutomationUtilities
    {
        /// <summary>
        /// Hook for assigning an AutomationId to a view; in this build it leaves the view unchanged.
        /// </summary>
        /// <param name="view">View the id is meant for</param>
        /// <param name="id">Value meant as the automation id</param>
        /// <param name="suffix">Value meant to be appended to the automation id</param>
        public static void AssignAutomationId(View view, string id, string suffix = "")
        {
        }
    }
}

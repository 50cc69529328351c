using System;
using Xamarin.Forms;

namespace PRIBEZA.App.Managers.TaxTimeLifecycle
{
    /// <summary>
    /// Where the user's tax return for a year stands, and the screen that shows it.
    /// </summary>
    public class LodgementStatus
    {
        public Status Value { get; set; }

        /// <summary>
        /// Builds the screen for the status; the page is built only when it is shown.
        /// </summary>
        public Func<Page> Page { get; set; }
    }
}

/*
 * Walks up an element's Parent chain to find the page that contains it. Returns null if the top of
 * the chain is not a ContentPage, or if an error is logged.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System;
    using static PRIBEZA.App.Auth.Utilities.ServiceUtilities;
    using Xamarin.Forms;

    internal static class ElementExtensions
    {
        internal static ContentPage GetPage(this Element element)
        {
            try
            {
                // The check compares exact types, so a subclass of ContentPage does not stop the
                // walk.
                while (element.GetType() != typeof(ContentPage) && element.Parent != null)
                {
                    element = element.Parent;
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
                return null;
            }

            return element as ContentPage;
        }
    }
}

using System;
using Xamarin.Forms;

namespace PRIBEZA.App
{
    /// <summary>
    /// Maps a deep-link path prefix to the page it opens.
    /// </summary>
    public class UriSchemaItem
    {
        /// <summary>
        /// The path the link must match, e.g. "/myDeductions/Backup".
        /// </summary>
        public string Prefix { get; private set; }

        /// <summary>
        /// The type of page the link opens, used to skip a push when that page is already shown.
        /// </summary>
        public Type PageType { get; private set; }

        /// <summary>
        /// Builds the page from the link.
        /// </summary>
        public Func<Uri, Page> CreatePage { get; private set; }

        /// <summary>
        /// Creates a mapping from the prefix to pages of type TPage.
        /// </summary>
        public static UriSchemaItem Create<TPage>(string prefix, Func<Uri, Page> createPage) where TPage : Page
        {
            return new UriSchemaItem
            {
                Prefix = prefix,
                PageType = typeof(TPage),
                CreatePage = createPage
            };
        }
    }
}

using System;
using System.Net.Http;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Prepares service requests.
    /// </summary>
    public static class HttpRequestMessageExtensions
    {
        /// <summary>
        /// The name and value of the query parameter telling the services a request comes from the app.
        /// </summary>
        private const string SourceQueryParameter = "source=mobileapp";

        /// <summary>
        /// Adds the source query parameter to the request's address, once.
        /// </summary>
        public static void AddSourceQueryParameter(this HttpRequestMessage request)
        {
            var uri = request.RequestUri;
            if (uri == null || uri.Query.Contains(SourceQueryParameter))
            {
                return;
            }

            var builder = new UriBuilder(uri);
            builder.Query = string.IsNullOrEmpty(builder.Query) || builder.Query == "?"
                ? SourceQueryParameter
                : builder.Query.TrimStart('?') + "&" + SourceQueryParameter;
            request.RequestUri = builder.Uri;
        }
    }
    #endregion
}

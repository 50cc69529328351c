/*
 * Helpers for reading HTTP answers. One checks that the body is declared as JSON. The other reads
 * the body as text and turns it into an object with Newtonsoft.Json.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json;

    internal static class HttpResponseMessageExtensions
    {
        /// <summary>
        /// True when the answer's media type is application/json.
        /// </summary>
        internal static bool IsContentTypeJson(this HttpResponseMessage response)
            => response.Content?.Headers.ContentType?.MediaType?.ToLowerInvariant().StartsWith("application/json") == true;

        /// <summary>
        /// Reads the whole body as a string before parsing it. It does not check the media type;
        /// IsContentTypeJson does that.
        /// </summary>
        internal static async Task<T> DeserializeResponseContent<T>(this HttpResponseMessage response)
            => JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
    }
}

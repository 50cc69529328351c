using System;
using System.Collections.Specialized;
using System.Linq;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// The name and value pairs of a query string, such as "a=1&amp;b=2", written back by ToString.
    /// </summary>
    public class HttpValueCollection : NameValueCollection
    {
        /// <summary>
        /// Reads the pairs of the query (without its leading '?'), decoding them when urlencoded.
        /// </summary>
        public HttpValueCollection(string query, bool urlencoded)
        {
            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var name = index < 0 ? pair : pair.Substring(0, index);
                var value = index < 0 ? string.Empty : pair.Substring(index + 1);
                Add(urlencoded ? Uri.UnescapeDataString(name.Replace('+', ' ')) : name,
                    urlencoded ? Uri.UnescapeDataString(value.Replace('+', ' ')) : value);
            }
        }

        /// <summary>
        /// Returns the pairs as an encoded query string, without a leading '?'.
        /// </summary>
        public override string ToString()
        {
            return string.Join("&", AllKeys.SelectMany(key => GetValues(key) ?? new string[0],
                (key, value) => $"{Uri.EscapeDataString(key ?? string.Empty)}={Uri.EscapeDataString(value ?? string.Empty)}"));
        }
    }
}

/*
 * Builds HttpResponseMessage objects from embedded resources so preview clients can answer without
 * a network. A JSON descriptor resource supplies the status code and content type. When a content
 * type is given, a sibling body resource is read, its bracketed placeholders are replaced, and it
 * becomes the response content. The same SOAP-fault rule as the live base then applies, so error
 * handling in callers behaves the same.
 */
using PRIBEZA.App.Exceptions;
using PRIBEZA.App.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using static PRIBEZA.App.Extensions.DateExtensions;
using static PRIBEZA.App.Extensions.IntegerExtensions;

namespace PRIBEZA.App.ServiceClient.Preview
{
    public class BaseServiceClient_Preview
    {
        /// <summary>
        /// Maps a descriptor's ContentType to the extension of its body resource; any other content
        /// type makes GetResponse throw NotImplementedException.
        /// </summary>
        private readonly Dictionary<string, string> _fileExtensionMappings = new Dictionary<string, string>
        {
            { "application/json", "json" },
            // a body is read as text, so a PDF body is written in plain ASCII
            { "application/pdf", "pdf" }
        };

        protected async Task<HttpResponseMessage> GetResponse(string responsePath, Dictionary<string, string> substitutionValues = null)
        {
            // All derived clients share the namespace PRIBEZA.App.ServiceClient.Preview, so
            // Accounts.account_summaries_1.json resolves to
            // PRIBEZA.App.ServiceClient.Preview.Data.Accounts.account_summaries_1.json.
            var realStreamName = string.Format("{0}.Data.{1}", GetType().Namespace, responsePath);
            var stream = GetType().Assembly.GetManifestResourceStream(realStreamName);
            var streamString = await ReadStreamReadToEnd(stream);
            // Only StatusCode and ContentType are read from the descriptor.
            var data = JsonConvert.DeserializeAnonymousType(streamString, new { StatusCode = 0, ContentType = "" });

            // The Date header takes the app's DateUtilities clock, marked as local time.
            HttpResponseMessage response = new HttpResponseMessage((HttpStatusCode)data.StatusCode)
            {
                Headers = { Date = System.DateTime.SpecifyKind(DateUtilities.DateTime.Now, DateTimeKind.Local) }
            };

            // Without a content type the response has an empty body but keeps the descriptor's
            // status code.
            if (string.IsNullOrWhiteSpace(data.ContentType))
            {
                response.Content = new StringContent(string.Empty);
            }
            else
            {
                if (!_fileExtensionMappings.TryGetValue(data.ContentType, out string ext))
                {
                    throw new NotImplementedException();
                }

                // The body sits beside the descriptor, so account_summaries_1.json becomes
                // account_summaries_1_response.json, or _response.pdf for a PDF.
                realStreamName = realStreamName.Replace(".json", $"_response.{ext}");
                stream = GetType().Assembly.GetManifestResourceStream(realStreamName);
                streamString = await ReadStreamReadToEnd(stream);

                if (substitutionValues != null)
                {
                    foreach (var key in substitutionValues.Keys)
                    {
                        var value = substitutionValues[key];
                        // Matches the key inside square brackets, with optional whitespace, so
                        // [FINANCIAL_YEAR] and [ FINANCIAL_YEAR ] both become the value. The
                        // bracket must sit next to the key apart from whitespace, so
                        // [PREV_FINANCIAL_YEAR] is not touched when FINANCIAL_YEAR is replaced.
                        streamString = Regex.Replace(streamString, @"(\[){1}(\s)*(\b" + key + @"\b){1}(\s)*(]){1}", value);
                    }
                }



                response.Content = new StringContent(streamString ?? string.Empty);
                // StringContent sets a text/plain Content-Type by default; removing it leaves the
                // descriptor's type as the only one.
                response.Content.Headers.Remove("Content-Type");
                response.Content.Headers.Add("Content-Type", data.ContentType);
            }

            // Mirrors the live client's rule: only SOAP-XML error bodies throw ISFException, and
            // other error statuses are returned to the caller.
            if (!response.IsSuccessStatusCode)
            {
                if (response.Content.Headers.ContentType?.MediaType == "application/soap+xml")
                {
                    var responseContent = await response.Content.ReadAsStringAsync();

                    throw new ISFException(response.StatusCode, responseContent);
                }
            }

            return response;
        }

        private async Task<string> ReadStreamReadToEnd(Stream stream)
        {
            // A resource name with no embedded file surfaces here as NotImplementedException.
            if (stream == null)
            {
                throw new NotImplementedException();
            }

            var reader = new StreamReader(stream);
            var endString = await reader.ReadToEndAsync();
            // Both the reader and the underlying stream are closed after the whole text is read.
            reader.Close();
            stream.Close();

            return endString;
        }
    }
}

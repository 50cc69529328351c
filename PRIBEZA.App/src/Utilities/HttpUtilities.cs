/*
 * Helpers for HTTP requests: splitting and parsing a URL's query string, adding an
 * Application-Details header built from device and app defaults to three kinds of request object,
 * and checking for internet access. The three header overloads all build their value with
 * GetPribezaApplicationDetailsHeaderValue, so they send the same text for the same arguments.
 */
using PRIBEZA.App.Models;
using PRIBEZA.App.Services.Interfaces;
using System;
using System.Net.Http;
using System.Net;
using Xamarin.Essentials;

namespace PRIBEZA.App.Utilities
{
    public static class HttpUtilities
    {
        /// <summary>
        /// Returns everything from the first '?' to the end, including the '?': "a/b?x=1&amp;y=2"
        /// gives "?x=1&amp;y=2". A null or empty URL, or one without '?', gives an empty string.
        /// The result can be passed to ParseQueryString, which strips the '?'.
        /// </summary>
        public static string GetQueryString(string url)
        {
            if (string.IsNullOrEmpty(url) == true || url.Contains("?") == false)
            {
                return string.Empty;
            }

            var position = url.IndexOf("?");
            var queryString = url.Substring(position, url.Length - position);

            return queryString;
        }
        /// <summary>
        /// Throws ArgumentNullException on null but accepts an empty string; only one leading '?'
        /// is removed, so "??a=1" is parsed as "?a=1".
        /// </summary>
        public static HttpValueCollection ParseQueryString(string query)
        {
            if (query == null)
                throw new ArgumentNullException("query");
            if (query.Length > 0 && query[0] == '?')
                query = query.Substring(1);

            return new HttpValueCollection(query, true);
        }

        public static void AddPribezaApplicationDetailsHeader(this HttpRequestMessage request,
                                                          string softwareProductName,
                                                          string consumerType = null,
                                                          string softwareProductVersion = null,
                                                          string softwareOrganisationName = null,
                                                          bool useCodesTable = false)
        {
            var value = GetPribezaApplicationDetailsHeaderValue(   softwareProductName,
                                                               consumerType,
                                                               softwareProductVersion,
                                                               softwareOrganisationName,
                                                               useCodesTable);

            // Headers.Add is used on the request message's headers, while the WebRequest overload
            // assigns through the indexer, which replaces any existing value.
            request.Headers.Add("Application-Details", value);
        }

        public static void AddPribezaApplicationDetailsHeader(this MultipartFormDataContent request,
                                                          string softwareProductName,
                                                          string consumerType = null,
                                                          string softwareProductVersion = null,
                                                          string softwareOrganisationName = null,
                                                          bool useCodesTable = false)
        {
            var value = GetPribezaApplicationDetailsHeaderValue(  softwareProductName,
                                                              consumerType,
                                                              softwareProductVersion,
                                                              softwareOrganisationName,
                                                              useCodesTable);

            // Here the header goes on the multipart content's own headers, not on a request
            // message.
            request.Headers.Add("Application-Details", value);
        }

        public static void AddPribezaApplicationDetailsHeader(this WebRequest request,
                                                          string softwareProductName,
                                                          string consumerType = null,
                                                          string softwareProductVersion = null,
                                                          string softwareOrganisationName = null,
                                                          bool useCodesTable = false)
        {
            var value = GetPribezaApplicationDetailsHeaderValue(  softwareProductName,
                                                              consumerType,
                                                              softwareProductVersion,
                                                              softwareOrganisationName,
                                                              useCodesTable);

            request.Headers["Application-Details"] = value;
        }

        /// <summary>
        /// Values are joined without escaping, so a comma or '=' inside one breaks the key=value
        /// list. Example:
        /// "consumerType=IOSAPP,softwareProductName=PRIBEZAMobileApp,softwareProductVersion=&lt;app
        /// version&gt;,softwareOrganisationName=PRIBEZA".
        /// </summary>
        public static string GetPribezaApplicationDetailsHeaderValue(string softwareProductName,
                                          string consumerType = null,
                                          string softwareProductVersion = null,
                                          string softwareOrganisationName = null,
                                          bool useCodesTable = false)
        {
            // Explicit arguments win, and each null falls back to a default. If no device flag
            // matches, consumerType stays null and is written as an empty value
            // ("consumerType=,...").
            if (consumerType == null)
            {
                if (DeviceUtilities.IsAndroid)
                {
                    consumerType = "ANDAPP";
                }
                else if (DeviceUtilities.IsIOS)
                {
                    consumerType = "IOSAPP";
                }
                else if (DeviceUtilities.IsUnknown)
                {
                    consumerType = "UNITTESTAPP";
                }
            }

            if (softwareProductName == null)
            {
                softwareProductName = "PRIBEZAMobileApp";
            }

            if (softwareProductVersion == null)
            {
                // The version default comes from the running app's version string.
                softwareProductVersion = ServiceUtilities.AppInfo.VersionString;
            }

            if (softwareOrganisationName == null)
            {
                softwareOrganisationName = "PRIBEZA";
            }

            var value = "consumerType=" + consumerType
                + ",softwareProductName=" + softwareProductName
                + ",softwareProductVersion=" + softwareProductVersion
                + ",softwareOrganisationName=" + softwareOrganisationName;

            // The CodeValues pair is appended only when requested; otherwise the value has exactly
            // four pairs.
            if (useCodesTable)
            {
                value += ",CodeValues=true";
            }
            return value;
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts; ConstrainedInternet, Local, None and Unknown all
        /// return false. With no argument, the current connectivity state is read.
        /// </summary>
        public static bool IsConnected(NetworkAccess? networkAccess = null)
        {
            if (networkAccess == null)
            {
                networkAccess = ServiceUtilities.Connectivity.NetworkAccess;
            }
            return networkAccess == NetworkAccess.Internet;
        }
    }
}

using System;
using PRIBEZA.App.Auth.Attributes;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Session.Common;
using Environment = PRIBEZA.App.Session.Common.Environment;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class EnvironmentExtensions
    {
        /// <summary>
        /// Every Auth.Environment value maps to Production.
        /// </summary>
        internal static Environment Map(this Auth.Environment value)
        {
            return Environment.Production;
        }
        internal static string GetHost(this Environment value)
        {
            return value.GetAttributeOfType<EnvironmentAttribute>().AuthenticatedHost;
        }

        internal static EnvironmentType GetEnvironmentType(this Environment value)
        {
            return value.GetAttributeOfType<EnvironmentAttribute>().Type;
        }

        // a quick utility to para the host from a uri to see if the environment matches
        internal static bool Matches(this Environment value, Uri uri)
        {
            // if the uri is null 
            if(uri == null)
            {
                return false;
            }
            
            // skip uris of other hosts
            if(new Uri(value.GetHost()).Host.ToLower() != uri.Host.ToLower())
            {
                return false;
            }

            // skip cdn uris
            if (uri.PathAndQuery.ToLower().StartsWith("/cdn/"))
            {
                // Paths under /cdn/ on the same host are left out of session cookie updates and
                // end-of-session checks.
                return false;
            }

            return true;
        }
    }
}

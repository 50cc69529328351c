/*
 * Wraps cookie reads, replacement and expiry on a CookieContainer so that failures are logged
 * through the logging service instead of thrown. The string overloads build a Uri and pass it to
 * the Uri overloads, so a bad url ends in the same logged, swallowed error. The getters return
 * null on failure. The void methods stop where the exception happened and leave any cookies they
 * already changed as they are. Removal here means setting Expired on each cookie the container
 * returns, not deleting it.
 */
using System;
using System.Linq;
using System.Net;
using PRIBEZA.App.Auth.Extensions;
using PRIBEZA.App.Session.Utilities;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class CookieContainerExtensions
    {
        /// <summary>
        /// Looks up the named cookie among those the container would send to uri. A missing name
        /// gives null from the collection indexer, and a null uri ends in the logged catch, which
        /// also returns null.
        /// </summary>
        internal static Cookie GetCookie(this CookieContainer value, Uri uri, string name)
        {
            try
            {
                return value.GetCookies(uri)[name];
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);

                return null;
            }
        }

        internal static CookieCollection GetCookies(this CookieContainer value, string url)
        {
            try
            {
                return value.GetCookies(new Uri(url));
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);

                return null;
            }
        }

        /// <summary>
        /// Unlike the other string overloads, this one does not check for null or whitespace. A
        /// null or malformed url throws in the Uri constructor and is only logged, so nothing is
        /// updated.
        /// </summary>
        internal static void UpdateCookies(this CookieContainer oldValue, CookieContainer newValue, string url)
        {
            try
            {
                oldValue.UpdateCookies(newValue, new Uri(url));
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        internal static void UpdateCookies(this CookieContainer oldValue, CookieContainer newValue, Uri uri)
        {
            try
            {
                // Runs only for uris on the session environment's host and outside its /cdn/ path.
                // Any other uri returns with both containers untouched.
                if (Session.Environment.Matches(uri))
                {
                    var existingCookies = oldValue.GetCookies(uri);
                    if (existingCookies != null)
                    {
                        // expire the cookies first
                        foreach (Cookie existingCookie in existingCookies)
                        {
                            existingCookie.Expired = true;
                        }
                    }

                    // All old cookies for the uri are marked expired before newValue's cookies are
                    // added. An old cookie that newValue does not hold therefore stays marked
                    // expired.
                    var cookies = newValue.GetCookies(uri);
                    if (cookies != null)
                    {
                        foreach (Cookie cookie in cookies)
                        {
                            // add the new ones back in
                            oldValue.Add(cookie);
                        }
                    }
                }
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        internal static void RemoveCookies(this CookieContainer value, string url)
        {
            try
            {
                if (!url.IsNullOrWhiteSpace())
                {
                    RemoveCookies(value, new Uri(url));
                }
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        internal static void RemoveCookies(this CookieContainer value, Uri uri)
        {
            try
            {
                var cookies = value.GetCookies(uri);

                foreach (Cookie cookie in cookies)
                {
                    cookie.Expired = true;
                }
            }
            catch(Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        internal static void RemoveDuplicateCookies(this CookieContainer value, string url)
        {
            try
            {
                if (!url.IsNullOrWhiteSpace())
                {
                    RemoveDuplicateCookies(value, new Uri(url));
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }

        /// <summary>
        /// For each cookie name sent to uri, keeps only the cookie with the latest TimeStamp. With
        /// two cookies named sid stamped T1 and a later T2, the T1 one is marked expired. Grouping
        /// is by name alone, so same-named cookies on different paths or domains also count as
        /// duplicates.
        /// </summary>
        internal static void RemoveDuplicateCookies(this CookieContainer value, Uri uri)
        {
            try
            {
                var cookies = value.GetCookies(uri);

                var cookieList = cookies.Cast<Cookie>().ToList();
                foreach (var g in cookieList.GroupBy(x => x.Name))
                {
                    if (g.Count() > 1)
                    {
                        foreach (var cookie in g.OrderByDescending(x => x.TimeStamp).Skip(1))
                        {
                            cookie.Expired = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }
    }
}

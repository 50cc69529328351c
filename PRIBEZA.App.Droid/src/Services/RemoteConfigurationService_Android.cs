/*
 * Wraps Firebase Remote Config: it sets a fetch timeout and default values, fetches and activates
 * remote values, and reads strings and booleans by key. Fetch reports NotConnected, Success,
 * Updated or Failure, and judges the offline case by the age of the last fetch. Errors are logged
 * and turned into fallback results instead of being thrown.
 */
using Android.Gms.Extensions;
using Firebase.RemoteConfig;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PRIBEZA.App.Services.Interfaces;
using System;
using System.Threading.Tasks;
using PRIBEZA.App.Utilities;

namespace PRIBEZA.App.Droid.Services
{
    public class RemoteConfigurationService_Android : IRemoteConfigurationService
    {
        public async Task Initialise(Dictionary<string, object> defaultValues)
        {
            try
            {
                // A network fetch gives up after 10 seconds.
                var configSettings = new FirebaseRemoteConfigSettings.Builder()
                                         .SetFetchTimeoutInSeconds(10)
                                         .Build();

                await FirebaseRemoteConfig.Instance.SetConfigSettingsAsync(configSettings);

                var defaultValuesJavaDictionary = new Dictionary<string, Java.Lang.Object>();

                foreach (var defaultValue in defaultValues)
                {
                    object original = defaultValue.Value;

                    // Only bool and string defaults are converted into Java objects for the SDK.
                    if (original is bool)
                    {
                        var value = (bool)original;
                        defaultValuesJavaDictionary.Add(defaultValue.Key, Java.Lang.Boolean.ValueOf(value));
                        continue;
                    }

                    if (original is string stringValue)
                    {
                        defaultValuesJavaDictionary.Add(defaultValue.Key, new Java.Lang.String(stringValue));
                        continue;
                    }

                    // Any other value type lands in the catch below, which logs it.
                    // SetDefaultsAsync is then skipped, so none of the defaults from this call are
                    // applied.
                    throw new NotImplementedException();
                }

                await FirebaseRemoteConfig.Instance.SetDefaultsAsync(defaultValuesJavaDictionary);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        public async Task<FetchStatus> Fetch(int interval)
        {
            try
            {
                // If not connected to the internet
                if (!HttpUtilities.IsConnected())
                {
                    var currentTime = DateTimeOffset.UtcNow;
                    long timeNow = currentTime.ToUnixTimeMilliseconds();
                    // instead of default time of 0 (1970/01/01 12:00am UTC) that can throw off the calculation
                    long lastFetch = FirebaseRemoteConfig.Instance.Info.FetchTimeMillis;
                    // With an interval of 3600 the limit is 3,600,000 ms. A last fetch two hours
                    // ago (7,200,000 ms) gives NotConnected, while one 30 minutes ago still counts
                    // as Success.
                    if (lastFetch < 0 || ((timeNow - lastFetch) > (interval * 1000)))
                    {
                        return FetchStatus.NotConnected;
                    }
                    return FetchStatus.Success;
                }

                // The interval is passed to the SDK in seconds as the cache expiration for this
                // fetch.
                await FirebaseRemoteConfig.Instance.Fetch(interval);
                var fetchStatus = FirebaseRemoteConfig.Instance.Info.LastFetchStatus;

                // Last fetch was successful
                if (fetchStatus == FirebaseRemoteConfig.LastFetchStatusSuccess)
                {
                    // Activate yields true only when fetched values replaced the active ones, and
                    // that case is reported as Updated.
                    var status = await FirebaseRemoteConfig.Instance.Activate().AsAsync<Java.Lang.Boolean>();

                    if (status.BooleanValue())
                    {
                        return FetchStatus.Updated;
                    }
                    else
                    {
                        return FetchStatus.Success;
                    }
                }

                // Last fetch was a failure
                return FetchStatus.Failure;
            }
            catch (FirebaseRemoteConfigClientException)
            {
                // Client errors from the SDK are reported as Failure without being logged.
                return FetchStatus.Failure;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                return FetchStatus.Failure;
            }
        }

        public string GetString(string key)
        {
            try
            {
                return FirebaseRemoteConfig.Instance.GetString(key);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // Callers get null on error, not an exception.
                return null;
            }
        }

        public bool GetBoolean(string key)
        {
            try
            {
                return FirebaseRemoteConfig.Instance.GetBoolean(key);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
                // An error returns false, which callers cannot tell apart from a stored false
                // value.
                return false;
            }
        }
    }
}

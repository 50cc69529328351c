/*
 * Keeps help content for app screens in a local database and shows it in a modal help view. Two
 * kinds of entry are cached. One is a configuration document, stored under the key
 * "Configuration", that lists which screens have help and the file that holds each screen's help.
 * The other is per-screen content, stored under the screen name. UpdateConfiguration refreshes the
 * configuration from the help service, and GetHelpScreen refreshes stale screen content on demand;
 * both fall back to JSON resources embedded in the assembly. Exceptions are logged and swallowed,
 * so callers get false, null or an error dialog instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Configuration;
using PRIBEZA.App.Data;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.HelpContent;
using PRIBEZA.App.Models.Services;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Help;
using HelpContentModel = PRIBEZA.App.Models.HelpContent.HelpContentModel;

namespace PRIBEZA.App.Managers.HelpContent
{
    public static class HelpContentManager
    {
        #region Constants

        /// <summary>
        /// Age in hours after which a cached entry counts as stale. The checks use strict
        /// greater-than, so an entry exactly 24 hours old is still used without refetching.
        /// </summary>
        private const int CONTENT_UPDATE_HOURS_COUNT = 24;
        /// <summary>
        /// Database key for the configuration entry. It is stored and read through GetSavedContent
        /// and UpdatedSavedContent exactly as if it were a screen name.
        /// </summary>
        public const string HELP_CONFIGURATION = "Configuration";

        #endregion

        #region Private Properties

        /// <summary>
        /// Backing field for the lazily created database, reused by every database call in this
        /// class.
        /// </summary>
        private static HelpContentDatabase _helpContentDatabase;

        public static HelpContentDatabase HelpContentDatabase
        {
            get
            {
                if (_helpContentDatabase == null)
                {
                    _helpContentDatabase = new HelpContentDatabase();
                }

                return _helpContentDatabase;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The configuration is fetched only when online and when the setting allows it. It must
        /// also be forced or more than 24 hours old. A failed or non-JSON response leaves the
        /// existing saved entry untouched.
        /// </summary>
        public static async Task UpdateConfiguration(bool forceUpdate = false)
        {
            try
            {
                if (HttpUtilities.IsConnected() && Settings.HelpContentConfigurationUpdatesEnabled)
                {
                    var savedContent = GetSavedContent(HELP_CONFIGURATION);
                    if (savedContent == null)
                    {
                        savedContent = new HelpContentModel { ScreenName = HELP_CONFIGURATION };
                    }

                    // A missing timestamp becomes DateTime.MinValue, so the computed age is huge
                    // and an entry never fetched before is always refreshed.
                    var lastRetrieved = savedContent.LastRetrieved ?? DateTime.MinValue;

                    // Example: retrieved 25 hours ago gives 25 > 24, so it fetches; retrieved 3
                    // hours ago is skipped unless forceUpdate is true.
                    if (forceUpdate || (DateUtilities.DateTime.Now.Subtract(lastRetrieved)).TotalHours > CONTENT_UPDATE_HOURS_COUNT)
                    {
                        var response = await ServiceUtilities.HelpContentServiceClient.GetHelpConfiguration();
                        if (response.IsContentTypeJson())
                        {
                            var responseData = await response.GetResponseContent();
                            if (!string.IsNullOrWhiteSpace(responseData))
                            {
                                // Deserialized only to confirm the body parses to a non-null
                                // model; the raw JSON string is what gets stored.
                                var responseObject = responseData.Deserialize<HelpConfigurationModel>();

                                if (responseObject != null)
                                {
                                    savedContent.Value = responseData;
                                    // The timestamp moves only after a successful parse, so a
                                    // failed fetch is retried on the next call.
                                    savedContent.LastRetrieved = DateUtilities.DateTime.Now;

                                    UpdatedSavedContent(savedContent);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Answers from the saved configuration when one parses, otherwise from the bundled one. A
        /// blank screen name, no configuration at all, or any exception gives false.
        /// </summary>
        public static async Task<bool> PageHasHelp(string screenName)
        {
            var savedConfiguration = default(HelpConfigurationModel);

            try
            {
                if (!string.IsNullOrWhiteSpace(screenName))
                {
                    savedConfiguration = GetSavedConfiguration();
                    if (savedConfiguration == null)
                    {
                        savedConfiguration = await GetBundledConfiguration();
                    }

                    if (savedConfiguration == null)
                    {
                        return false;
                    }

                    // Matching is case-insensitive in the current culture. A null Content list
                    // yields null, which compares unequal to true and so returns false.
                    return savedConfiguration.Content?.Any(x => x.ScreenName.Equals(screenName, StringComparison.CurrentCultureIgnoreCase)) == true;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// The returned inner task is the navigation or message-display task, which the caller can
        /// await separately. ShowLoadingOverlay is paired with HideProgressOverlay before every
        /// return path.
        /// </summary>
        public static async Task<Task> GetHelpScreen(Func<AnalyticsContext> analyticsContext, string screenName, List<string> conditions, ICommand callbackCommand)
        {
            try
            {
                ServiceUtilities.Dialog.ShowLoadingOverlay();

                // Set only when content is stale and the device is offline. At the end it chooses
                // the offline message, which carries callbackCommand, over the generic error.
                var cacheOutOfDate = false;

                if (!string.IsNullOrWhiteSpace(screenName))
                {
                    // Holds the bundled configuration only if it was loaded for the lookup, so the
                    // later bundled fallback can reuse it instead of reading the resource twice.
                    var configuration = default(HelpConfigurationModel);

                    // Retrieve saved content
                    var savedContent = GetSavedContent(screenName);
                    if (savedContent == null)
                    {
                        savedContent = new HelpContentModel { ScreenName = screenName };
                    }

                    // If we have a saved configuration use that
                    var lookupConfiguration = GetSavedConfiguration();
                    // If we don't have a saved configuration, retrieve the bundled configuration
                    if (lookupConfiguration == null)
                    {
                        configuration = await GetBundledConfiguration();
                        lookupConfiguration = configuration;
                    }

                    // Find the item corresponding to the screenName
                    var helpConfigurationItem = lookupConfiguration?.Content?.FirstOrDefault(x => x.ScreenName?.Equals(screenName, StringComparison.CurrentCultureIgnoreCase) ?? false);

                    // Get saved content is still valid
                    if (helpConfigurationItem != null)
                    {
                        // Same 24-hour staleness rule as UpdateConfiguration, applied to this
                        // screen's cached entry.
                        var lastRetrieved = savedContent.LastRetrieved ?? DateTime.MinValue;

                        // If the content needs to be updated and there is an active connection, retrieve an updated copy
                        if ((DateUtilities.DateTime.Now.Subtract(lastRetrieved)).TotalHours > CONTENT_UPDATE_HOURS_COUNT)
                        {
                            if (HttpUtilities.IsConnected())
                            {
                                // If the download fails, savedContent keeps its older value, and
                                // that older value is still shown below.
                                var downloadedContent = await FetchContent(helpConfigurationItem.FileName);
                                if (downloadedContent != null)
                                {
                                    savedContent.Value = downloadedContent;
                                    savedContent.LastRetrieved = DateUtilities.DateTime.Now;

                                    UpdatedSavedContent(savedContent);
                                }
                            }
                            else
                            {
                                // If we need to update and we're not connected, cache out of date
                                cacheOutOfDate = true;
                            }
                        }

                        // Cached content is shown whenever it is non-blank, even when it is stale
                        // and offline. cacheOutOfDate only matters if neither cached nor bundled
                        // content is available.
                        if (!string.IsNullOrWhiteSpace(savedContent.Value))
                        {
                            await ServiceUtilities.Dialog.HideProgressOverlay();

                            return AppNavigation.PushModal(new HelpView(analyticsContext, savedContent.Value, conditions));
                        }
                    }
                    else
                    {
                        // The screen has no help configured
                        await ServiceUtilities.Dialog.HideProgressOverlay();

                        // A screen missing from the lookup configuration gets the generic error
                        // straight away; bundled content is not consulted.
                        return ErrorMessageManager.DisplayErrorMessage();
                    }

                    // Reached when the screen is configured but no usable cached content exists.
                    // The bundled file names come from the bundled configuration, so it is loaded
                    // here if the saved one was used for the lookup.
                    if (configuration == null)
                    {
                        // If we don't have a saved configuration, retrieve the bundled configuration
                        configuration = await GetBundledConfiguration();
                    }

                    // A screen present in the saved configuration but absent from the bundled one
                    // falls through to the offline or error message.
                    var bundledContentItem = configuration?.Content?.FirstOrDefault(x => x.ScreenName?.Equals(screenName, StringComparison.CurrentCultureIgnoreCase) ?? false);
                    if (bundledContentItem != null)
                    {
                        var bundledContent = await GetBundledContent(bundledContentItem.FileName);
                        if (!string.IsNullOrWhiteSpace(bundledContent))
                        {
                            await ServiceUtilities.Dialog.HideProgressOverlay();

                            return AppNavigation.PushModal(new HelpView(analyticsContext, bundledContent, conditions));
                        }
                    }
                }

                // No help content saved or found in bundle
                if (cacheOutOfDate)
                {
                    // If our cache is out of date and we're offline, display a message
                    await ServiceUtilities.Dialog.HideProgressOverlay();

                    return ErrorMessageManager.DisplayOfflineMessage(callbackCommand);
                }
                else
                {
                    await ServiceUtilities.Dialog.HideProgressOverlay();

                    return ErrorMessageManager.DisplayErrorMessage();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);

                await ServiceUtilities.Dialog.HideProgressOverlay();

                // Any exception, including ones thrown after the overlay was shown, ends with the
                // overlay hidden and the exception passed to the error display.
                return ErrorMessageManager.DisplayErrorMessage(ex);
            }
        }

        #endregion

        #region Private Methods

        private static async Task<HelpConfigurationModel> GetBundledConfiguration()
        {
            // Reads the embedded resource named Configuration.json; this returns null if it is
            // missing, blank or fails to parse.
            var bundledContent = await GetBundledContent<HelpConfigurationModel>("Configuration.json");
            return bundledContent;
        }

        private static async Task<T> GetBundledContent<T>(string fileName)
        {
            try
            {
                var responseData = await GetBundledContent(fileName);

                if (!string.IsNullOrWhiteSpace(responseData))
                {
                    // Blank resource text, a missing resource, or an exception all yield
                    // default(T).
                    return responseData.Deserialize<T>();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return default;
        }

        private static async Task<string> GetBundledContent(string fileName)
        {
            try
            {
                // The manifest resource name is the assembly name, then ".HelpContent.", then the
                // file name. For example, assembly App and file Configuration.json give
                // App.HelpContent.Configuration.json.
                var resourceName = $"{Assembly.GetExecutingAssembly().GetName().Name}.HelpContent.{fileName}";
                var assembly = Assembly.GetExecutingAssembly();

                using (var stream = assembly.GetManifestResourceStream(resourceName))
                {
                    // GetManifestResourceStream returns null for an unknown name, which makes this
                    // method return null instead of throwing.
                    if (stream != null)
                    {
                        using (var reader = new StreamReader(stream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return default;

        }

        private static HelpConfigurationModel GetSavedConfiguration()
        {
            try
            {
                // Null when there is no saved configuration entry or it has no value; a value that
                // does not parse is logged and also yields null.
                var responseData = GetSavedContent(HELP_CONFIGURATION)?.Value;

                if (responseData != null)
                {
                    return responseData.Deserialize<HelpConfigurationModel>();
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return default;
        }

        private static HelpContentModel GetSavedContent(string screenName)
        {
            try
            {
                // A database exception also produces null, so callers treat a failed read the same
                // as a missing entry.
                var contentModel = HelpContentDatabase.GetContentModelForScreen(screenName);

                if (contentModel != default)
                {
                    return contentModel;
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);

                return default;
            }

            return default;
        }

        private static void UpdatedSavedContent(HelpContentModel content)
        {
            try
            {
                // Failures are only logged. The caller's in-memory model may then hold a new
                // timestamp and value that were not persisted.
                HelpContentDatabase.InsertOrUpdate(content);
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// After clearing, lookups fall back to the bundled configuration, and screen content has
        /// no timestamp, so it is refetched when next opened online.
        /// </summary>
        public static void ClearSavedContent()
        {
            try
            {
                HelpContentDatabase.ClearAllSavedContent();
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        /// <summary>
        /// Returns the raw JSON text only if the response is JSON, non-blank, parses to the service
        /// content model and passes ContentIsValid. Otherwise it returns null.
        /// </summary>
        private static async Task<string> FetchContent(string fileName)
        {
            try
            {
                var response = await ServiceUtilities.HelpContentServiceClient.GetHelpContent(fileName);
                if (response.IsContentTypeJson())
                {
                    var responseData = await response.GetResponseContent();
                    if (!string.IsNullOrWhiteSpace(responseData))
                    {
                        // The service-side HelpContentModel is a different type from the aliased
                        // storage HelpContentModel used for caching.
                        var responseObject = responseData.Deserialize<Models.Services.HelpContentModel>();

                        if (responseObject != null && ContentIsValid(responseObject))
                        {
                            return responseData;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return default;
        }

        /// <summary>
        /// Combines the result for every top-level item with &amp;=, so every item is visited. An
        /// empty list is valid, and a null Content list throws, which is logged and returns false.
        /// </summary>
        private static bool ContentIsValid(Models.Services.HelpContentModel helpContentModel)
        {
            try
            {
                var isValid = true;

                foreach (var helpContentItemModel in helpContentModel.Content)
                {
                    isValid &= HelpItemIsValid(helpContentItemModel);
                }

                return isValid;
            }
            catch (Exception ex)
            {
                ServiceUtilities.Logging.LogError(ex);
            }

            return false;
        }

        /// <summary>
        /// Validates recursively. A null item is invalid, and an item with no children is valid.
        /// Nested items are checked in turn, and content items are accepted.
        /// </summary>
        private static bool HelpItemIsValid(Models.Services.HelpContentModel.HelpItemModel helpItemModel)
        {
            var isValid = true;

            if (helpItemModel == null)
            {
                isValid = false;
            }
            else if (helpItemModel.Content.Count > 0)
            {
                // Any child that is neither a nested item nor a content item, null included, marks
                // the whole item invalid and stops the loop.
                foreach (var contentItem in helpItemModel.Content)
                {
                    if (contentItem is Models.Services.HelpContentModel.HelpItemModel item)
                    {
                        isValid &= HelpItemIsValid(item);
                    }
                    else if (contentItem is Models.Services.HelpContentModel.ContentItemModel)
                    {
                        isValid &= contentItem is Models.Services.HelpContentModel.ContentItemModel;
                    }
                    else
                    {
                        isValid = false;
                        break;
                    }
                }
            }

            return isValid;
        }

        #endregion
    }
}

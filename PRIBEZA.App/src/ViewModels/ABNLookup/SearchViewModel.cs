/*
 * Backs a search screen with four validatable inputs (search text, name type, state and postcode)
 * and one search command. The command validates the inputs and checks connectivity. It then picks
 * an ASIC, ABN or name search from the shape of the text, sends an analytics event and shows a
 * loading overlay. The returned payload leads to a results page, a record page, an inline error on
 * Search or the no-records flag. Change notifications from the inputs revalidate the postcode and
 * hide a stale no-records flag.
 */
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Managers;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Validations;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Models = PRIBEZA.App.Models;
using MessageExtensions = PRIBEZA.App.Extensions.MessageExtensions;
using MessageResources = PRIBEZA.App.Resx.MessageResources;

namespace PRIBEZA.App.ViewModels.ABNLookup
{
    public class SearchViewModel : BaseViewModel<SearchViewModel>
    {
        /// <summary>
        /// Backing field for DisplayNoRecordsAlert, which the view binds to show a no-records
        /// message.
        /// </summary>
        private bool _displayNoRecordsAlert;

        public SearchViewModel(Func<Models.AnalyticsContext> analyticsContext, Func<string, Task> announceAccessibilityErrors) : base(analyticsContext, announceAccessibilityErrors)
        {
            // Properties are created first so every ValidatableObject and SearchCommand exists
            // before rules are attached to them.
            InitialiseProperties();
            InitialiseValidation();
        }

        /// <summary>
        /// Resolved from the service container on every access rather than stored.
        /// </summary>
        private IABNLookupServiceClient ABNLookupServiceClient => Services.ServiceContainer.Resolve<IABNLookupServiceClient>();

        /// <summary>
        /// Set true once a request is about to be built, and reset in the finally block of
        /// HandleSearchCommand.
        /// </summary>
        public bool IsSearching { get; private set; }

        public ValidatableObject<SearchViewModel, string> Search { get; set; }
        public ValidatableObject<SearchViewModel, NameTypeFilter> NameTypeFilter { get; set; }
        public ValidatableObject<SearchViewModel, StateFilter> StateFilter { get; set; }
        public ValidatableObject<SearchViewModel, string> PostcodeFilter { get; set; }

        public ICommand SearchCommand { get; set; }

        public bool DisplayNoRecordsAlert
        {
            get => _displayNoRecordsAlert;
            set
            {
                // Raises a notification only on a real change, so repeated false assignments from
                // edits cost nothing.
                if (value != _displayNoRecordsAlert)
                {
                    _displayNoRecordsAlert = value;
                    TriggerPropertyChanged(nameof(DisplayNoRecordsAlert));
                }
            }
        }

        private void InitialiseProperties()
        {
            Search = new ValidatableObject<SearchViewModel, string>(this, nameof(Search), string.Empty);
            NameTypeFilter = new ValidatableObject<SearchViewModel, NameTypeFilter>(this, nameof(NameTypeFilter), PRIBEZA.App.ServiceClient.Interfaces.NameTypeFilter.All);
            StateFilter = new ValidatableObject<SearchViewModel, StateFilter>(this, nameof(StateFilter), PRIBEZA.App.ServiceClient.Interfaces.StateFilter.All);
            PostcodeFilter = new ValidatableObject<SearchViewModel, string>(this, nameof(PostcodeFilter), string.Empty);
            // The bool returned by HandleSearchCommand is discarded by the command.
            SearchCommand = new Command(async () => await HandleSearchCommand());
        }

        private void InitialiseValidation()
        {
            RuleFor(x => x.Search)
                .MustBeNotNullOrEmpty()
                .WithMessage(Resx.AppText.VAL0041);

            // The postcode rule applies only when the search text fails the same 9 and 11
            // whole-number checks that route to ASIC and ABN searches. It therefore covers just
            // name searches, the only kind that sends the postcode.
            RuleFor(x => x.PostcodeFilter)
                .MustBeEmptyOrWholeNumber(false, 4)
                .When(x => !x.Search.Value.IsStringWholeNumber(true, 9, 11))
                .WithMessage(Resx.AppText.VAL0042);
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnPropertyChanged(sender, e);

                // The postcode rule's condition reads Search.Value, so editing the search text
                // re-runs it. For example, typing an 11-digit number clears an existing postcode
                // error.
                if (e.PropertyName == $"{nameof(Search)}.{nameof(Search.Value)}")
                {
                    PostcodeFilter.Validate();
                }

                // Any edit to an input hides a no-records alert left over from the previous
                // search.
                if (e.PropertyName == $"{nameof(Search)}.{nameof(Search.Value)}"
                    || e.PropertyName == $"{nameof(NameTypeFilter)}.{nameof(NameTypeFilter.Value)}"
                    || e.PropertyName == $"{nameof(StateFilter)}.{nameof(StateFilter.Value)}"
                    || e.PropertyName == $"{nameof(PostcodeFilter)}.{nameof(PostcodeFilter.Value)}"
                   )
                {
                    DisplayNoRecordsAlert = false;
                }
            }
            catch (Exception ex)
            {
                // Errors while handling a notification are logged and not rethrown into the code
                // raising the event.
                ServiceUtilities.Logging.LogError(ex);
                DisplayNoRecordsAlert = false;
            }
        }

        private async Task<bool> HandleSearchCommand()
        {
            string analyticsSearchByType = string.Empty;

            // Invalid input stops here before any network call and reports true, not false.
            if (!await ValidateAllValidatableObjects("Unable to perform search."))
            {
                return true;
            }

            try
            {
                // check if offline
                if (!HttpUtilities.IsConnected())
                {
                    // Returns before IsSearching is set; the finally block still runs and resets
                    // it.
                    await ErrorMessageManager.DisplayOfflineMessage(SearchCommand);
                    return false;
                }

                IsSearching = true;

                Task<Models.ABNLookup.Payload> searchTask;
                // The 9-digit check comes first, and text matching neither check becomes a name
                // search with all three filters.
                if (Search.Value.IsStringWholeNumber(true, 9))
                {
                    searchTask = ABNLookupServiceClient.SearchByASIC(Search.Value);
                    analyticsSearchByType = "Search by ASIC";
                }
                else if (Search.Value.IsStringWholeNumber(true, 11))
                {
                    searchTask = ABNLookupServiceClient.SearchByABN(Search.Value);
                    analyticsSearchByType = "Search by ABN";
                }
                else
                {
                    searchTask = ABNLookupServiceClient.SearchByName(Search.Value, PostcodeFilter.Value, NameTypeFilter.Value, StateFilter.Value);
                    analyticsSearchByType = "Search by Name";
                }

                // The event is sent before the result is awaited, so a failing request is still
                // recorded. The filter values are included for every search type.
                AnalyticsUtilities.SendEvent(AnalyticsContext,
                                             EventName.Search,
                                             new Dictionary<ParameterName, object>
                                             {
                                                { ParameterName.Type, analyticsSearchByType },
                                                { ParameterName.NameType, NameTypeFilter.Value.GetDescription() },
                                                { ParameterName.State, StateFilter.Value.GetDescription() },
                                                { ParameterName.Postcode, PostcodeFilter.Value }
                                             }
                                            );

                // The overlay is tied to searchTask. Both tasks are awaited, so an overlay failure
                // also reaches the catch below.
                var loadTask = ServiceUtilities.Dialog.ShowLoadingOverlay(searchTask);
                var payload = await searchTask;

                await loadTask;

                // Dispatches on the runtime type of the response item; a type not listed here does
                // nothing.
                switch (payload.Response.Item)
                {
                    case Models.ABNLookup.ResponseSearchResultsList searchResponse:
                        // A list with zero records raises the alert instead of opening an empty
                        // results page.
                        if (searchResponse.NumberOfRecords == 0)
                        {
                            DisplayNoRecordsAlert = true;
                        }
                        else
                        {
                            await AppNavigation.PushPage(new Views.ABNLookup.ResultsView(payload));
                        }
                        break;
                    case Models.ABNLookup.ResponseBusinessEntity:
                        await AppNavigation.PushPage(new Views.ABNLookup.RecordView(payload));
                        break;
                    case Models.ABNLookup.ResponseException responseException:
                        // Matches the service's exception text exactly; any other description
                        // shows a generic error.
                        switch (responseException?.ExceptionDescription)
                        {
                            case "No records found":
                                DisplayNoRecordsAlert = true;
                                break;
                            case "Search text is not a valid ABN or ACN":
                                Search.IsValid = false;
                                // The message depends on the request's identifier type: an ABN
                                // request gets VAL0043, anything else, including a null request,
                                // gets VAL0044.
                                Search.ErrorText = (payload?.Request?.Item as Models.ABNLookup.RequestIdentifierSearch)?.IdentifierType == Models.ABNLookup.IdentifierType.ABN ? Resx.AppText.VAL0043 : Resx.AppText.VAL0044;
                                await AnnounceAccessibilityErrors("Unable to perform search.");
                                break;
                            default:
                                await ErrorMessageManager.DisplayErrorMessage();
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                IsSearching = false;
                // Any exception from the request, overlay or navigation shows MSG0183 with the
                // exception and SearchCommand and returns false.
                await ErrorMessageManager.DisplayMessage(MessageExtensions.GetMessage(MessageResources.MSG0183), ex, SearchCommand);
                return false;
            }
            finally
            {
                // Runs on every path after the try began, so IsSearching never stays true.
                IsSearching = false;
            }

            // Reached after any handled response, including the no-records and invalid-identifier
            // cases.
            return true;
        }
    }
}

/*
 * Holds the state of an ABN lookup results screen. It is built from a search `Payload`, from which
 * it keeps the search results list, and it offers two filters, "Active names" and "All names".
 * When `FilterSelectedItem` changes, the property-changed override rebuilds
 * `ABNLookUpSearchResultsRecord` and the `NumberOfRecords` label from that stored list, capping
 * both at 200 rows. Each row gets a tap command that looks up the ABN through
 * `IABNLookupServiceClient` and pushes a `RecordView` when the reply is a business entity. The
 * constructor must assign `Result` before `InitialiseProperties` runs, because that method reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.ServiceClient.Interfaces;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.ABNLookup;
using PRIBEZA.App.Services;
using PRIBEZA.App.Utilities;
using Xamarin.Forms;
using Xamarin.Essentials;
using PRIBEZA.App.Managers;
using PRIBEZA.App.Views.ABNLookup;

namespace PRIBEZA.App.ViewModels.ABNLookup
{
    public class ResultsViewModel : BaseViewModel<ResultsViewModel>
    {

        #region Variables
        /// <summary>
        /// Set to true in the constructor and before each reload, and cleared only at the end of a
        /// reload that had a results list, so it stays true when no list was extracted.
        /// </summary>
        public bool IsLoading;
        /// <summary>
        /// Upper bound on displayed rows; a longer list is cut to this size and labelled "TOP n
        /// RECORDS".
        /// </summary>
        private const int MAX_COUNT_OF_RECORDS = 200;
        private ObservableCollection<ABNLookUpResultsModel> _abnLookUpSearchResultsRecords;
        private int _selectedSegmentIndex;
        private string _numberOfRecords;
        private string _filterSelectedItem;
        private IABNLookupServiceClient _service;
        #endregion

        #region Properties
        /// <summary>
        /// Each reload assigns a new collection instead of changing the existing one, so a change
        /// notification is raised for every rebuild.
        /// </summary>
        public ObservableCollection<ABNLookUpResultsModel> ABNLookUpSearchResultsRecord
        {
            get { return _abnLookUpSearchResultsRecords; }
            set
            {
                _abnLookUpSearchResultsRecords = value;
                TriggerPropertyChanged(nameof(ABNLookUpSearchResultsRecord));
            }
        }
        public int SelectedSegmentIndex
        {
            get => _selectedSegmentIndex;
            set
            {
                _selectedSegmentIndex = value;
                TriggerPropertyChanged(nameof(SelectedSegmentIndex));
            }
        }
        public string NumberOfRecords
        {
            get => _numberOfRecords;
            set
            {
                _numberOfRecords = value;
                TriggerPropertyChanged(nameof(NumberOfRecords));
            }
        }
        public string FilterSelectedItem
        {
            get => _filterSelectedItem;
            set
            {
                _filterSelectedItem = value;
                TriggerPropertyChanged(nameof(FilterSelectedItem));
            }
        }
        public ObservableCollection<string> FilterPickerItems { get; set; }
        /// <summary>
        /// Stays null unless the payload's response item is a `ResponseSearchResultsList`; every
        /// reload reads from this one stored list.
        /// </summary>
        private ResponseSearchResultsList _responseSearchResultsList { get; set; }
        public Payload Result { get; private set; }
        #endregion

        #region Commands
        /// <summary>
        /// The getter returns a new `Command` on every read.
        /// </summary>
        public ICommand SelectedSegmentCommand { get => new Command(FilterSelectedCommandHandle); }
        #endregion

        #region Constructor
        /// <summary>
        /// `Result` must be assigned first because `InitialiseProperties` reads `Result.Response`.
        /// </summary>
        public ResultsViewModel(Func<AnalyticsContext> analyticsContext, Payload result) : base(analyticsContext)
        {
            IsLoading = true;
            Result = result;
            InitialiseProperties();
        }
        #endregion

        #region Implementation
        void FilterSelectedCommandHandle()
        {
            // The segment index selects a picker entry: 0 gives "Active names" and 1 gives "All
            // names". Any other index makes `ElementAt` throw.
            FilterSelectedItem = FilterPickerItems.ElementAt(SelectedSegmentIndex);
        }

        void InitialiseProperties()
        {
            // The service is resolved here and then used by the row tap handler.
            _service = ServiceContainer.Resolve<IABNLookupServiceClient>();

            // The type check compares only simple type names, not full types. The null checks keep
            // a missing response or item from throwing.
            if (Result.Response != null && Result.Response.Item != null && Result.Response.Item.GetType().Name == typeof(ResponseSearchResultsList).Name)
            {
                _responseSearchResultsList = (ResponseSearchResultsList)Result.Response.Item;
            }

            FilterPickerItems = new ObservableCollection<string>
            {
                 "Active names", "All names"
            };

            // Defaults the filter to "Active names", and that change is what drives the reload
            // through the property-changed handling.
            FilterSelectedItem = FilterPickerItems.FirstOrDefault();
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnPropertyChanged(sender, e);
                // Only a filter change triggers a rebuild; all other property changes just pass
                // through to the base handler.
                if (e.PropertyName == nameof(FilterSelectedItem))
                {
                    IsLoading = true;
                    ReloadSearchResultsRecord();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from a reload are logged and swallowed, so a failed rebuild leaves
                // the previous list on screen.
                ServiceUtilities.Logging.LogError(ex);
            }
        }

        async Task OnSelectedItemTapped(ABNLookUpResultsModel selectedItem)
        {
            if (selectedItem == null)
            {
                return;
            }

            // When offline, the message is shown with a retry callback that re-runs this same
            // method for the same row.
            if (!HttpUtilities.IsConnected())
            {
                await ErrorMessageManager.DisplayOfflineMessage(async () =>
                {
                    await OnSelectedItemTapped(selectedItem);
                });
                return;
            }
            try
            {
                // The row's ABN identifier drives a second lookup, and its response decides
                // whether the detail page opens.
                Payload result = await _service.SearchByABN(selectedItem.SearchResultsRecord.ABN.IdentifierValue);

                //To Open the detail Screen
                if (result.Response.Item.GetType().Name == typeof(ResponseBusinessEntity).Name)
                {
                    await AppNavigation.PushPage(new RecordView(result));

                    return;
                }

                // Any response item other than a business entity falls through to a generic error
                // message.
                await ErrorMessageManager.DisplayErrorMessage();
            }
            catch (Exception exception)
            {
                await ErrorMessageManager.DisplayErrorMessage(exception);
            }
        }

        void ReloadSearchResultsRecord()
        {
            // `{0}` is filled with the final count. For example, 37 active rows give "37 RECORDS
            // FOUND".
            var numberOfRecordsFormat = "{0} RECORDS";

            if (_responseSearchResultsList != null)
            {
                switch (FilterSelectedItem)
                {
                    // The case labels must match the picker strings exactly. Any other value
                    // leaves the collection as it was, but the count and label are still
                    // recomputed.
                    case "Active names":
                        {
                            //Filters all the active records Only from the whole list
                            var activeRecords = new ObservableCollection<ABNLookUpResultsModel>(
                                _responseSearchResultsList.SearchResultsRecord
                                .Where(x => x.ABN.IdentifierStatus == IdentiferStatus.Active)
                                .Select(x =>
                                {
                                    var result = new ABNLookUpResultsModel(x);

                                    //Sets onTap Handlers
                                    result.TappedCommand = new Command(() => OnSelectedItemTapped(result));

                                    return result;
                                }));

                            //Remove non active Records from the search results 
                            foreach (var item in activeRecords.ToList())
                            {

                                // An entry whose ABN status is active is still dropped when its
                                // name is marked not current (`YesNo.N`). Name types other than
                                // these two are kept.
                                if (item.SearchResultsRecord.Item.GetType().Name == typeof(OrganisationSimpleName).Name)
                                {
                                    var test = item.SearchResultsRecord.Item as OrganisationSimpleName;
                                    if (test != null)
                                    {
#pragma warning disable S1066 // "if" statements that can be merged should be merged
                                        if (test.IsCurrentIndicator == YesNo.N)
#pragma warning restore S1066 // "if" statements that can be merged should be merged
                                        {
                                            activeRecords.Remove(item);
                                        }
                                    }
                                }
                                else if (item.SearchResultsRecord.Item.GetType().Name == typeof(IndividualSimpleName).Name)
                                {
                                    var test = item.SearchResultsRecord.Item as IndividualSimpleName;
                                    if (test != null)
                                    {
#pragma warning disable S1066 // "if" statements that can be merged should be merged
                                        if (test.IsCurrentIndicator == YesNo.N)
#pragma warning restore S1066 // "if" statements that can be merged should be merged
                                        {
                                            activeRecords.Remove(item);
                                        }
                                    }
                                }
                            }

                            ABNLookUpSearchResultsRecord = activeRecords;

                            numberOfRecordsFormat += " FOUND";

                            break;
                        }
                    case "All names":
                        {
                            //Displays the Whole list
                            ABNLookUpSearchResultsRecord = new ObservableCollection<ABNLookUpResultsModel>(
                                _responseSearchResultsList.SearchResultsRecord
                                .Select(x =>
                                {
                                    var result = new ABNLookUpResultsModel(x);

                                    // Sets onTap Handlers
                                    result.TappedCommand = new Command(() => OnSelectedItemTapped(result));
                                    return result;
                                }));

                            numberOfRecordsFormat += " FOUND";

                            break;
                        }
                }

                // For example, 250 rows go to the else branch, are cut to the first 200, and show
                // "TOP 200 RECORDS" without the " FOUND" suffix.
                if (ABNLookUpSearchResultsRecord.Count() <= MAX_COUNT_OF_RECORDS)
                {
                    NumberOfRecords = string.Format(numberOfRecordsFormat, ABNLookUpSearchResultsRecord.Count());
                }
                else
                {
                    var topNOfRecords = ABNLookUpSearchResultsRecord.Take(MAX_COUNT_OF_RECORDS);
                    ABNLookUpSearchResultsRecord = new ObservableCollection<ABNLookUpResultsModel>(topNOfRecords);
                    NumberOfRecords = string.Format("TOP {0} RECORDS", ABNLookUpSearchResultsRecord.Count());
                }


                // The screen view event is sent only on reloads after the first load, so filter
                // switches are reported while the initial build is not.
                if (IsFirstLoad == false)
                {
                    AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
                }

                // Reached only when a results list exists.
                IsLoading = false;
            }
        }

        #endregion
    }
}

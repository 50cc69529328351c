/*
 * Builds the display state for one ABN lookup result. The constructor keeps the payload and, when
 * the response item is a ResponseBusinessEntity, that entity; InitialiseProperties then runs one
 * builder per section and finally reads the record dates. Each list section is a
 * DescriptionAndDatesDisplayRecords holding historical records, current records and a
 * DisplayRecords that points at one of them, plus a bool saying whether the section has anything
 * to show. Choosing a record type through SelectedRecordTypeCommand sets DisplayRecordType.Value,
 * and OnPropertyChanged then swaps every section between its current and historical lists and
 * resizes the To column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.ABNLookup;
using PRIBEZA.App.Utilities;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.ABNLookup
{
    /// <summary>
    /// Record view model.
    /// </summary>
    public class RecordViewModel : BaseViewModel<RecordViewModel>
    {
        #region Public static properties

        /// <summary>
        /// Description column width.
        /// </summary>
        public static readonly GridLength DESCRIPTION_COLUMN_WIDTH = new GridLength(50, GridUnitType.Star);

        /// <summary>
        /// From column width.
        /// </summary>
        public static readonly GridLength FROM_COLUMN_WIDTH = new GridLength(25, GridUnitType.Star);

        /// <summary>
        /// To column width.
        /// </summary>
        public static readonly GridLength TO_COLUMN_WIDTH = new GridLength(25, GridUnitType.Star);

        #endregion

        #region Public constants

        /// <summary>
        /// End date of display records.
        /// </summary>
        public const string CURRENT = "current";

        /// <summary>
        /// The date format.
        /// </summary>
        public const DateTimeFormat DATE_FORMAT = DateTimeFormat.ShortMonthDisplay;

        #endregion

        #region Private variables

        /// <summary>
        /// Mirrors DisplayRecordType: false for the Current view, true for any other; set only in
        /// OnPropertyChanged, which uses it to pick the list each section shows.
        /// </summary>
        private bool _showHistoricalRecords;
        /// <summary>
        /// Raw integer from the view; it becomes an ABNRecordType only when
        /// SelectedRecordTypeCommand runs, so changing it alone does not switch the records.
        /// </summary>
        private int _selectedRecordType;
        private Color _statusColor;
        private string _entityName;
        private string _abnStatus;
        /// <summary>
        /// Summary line for GST, replaced with a new empty item at the start of
        /// CreateDisplayGSTStatus and afterwards filled only through its Description.
        /// </summary>
        private DescriptionAndDatesItem _gstStatus;
        private string _entityType;
        private string _mainBusinessLocation;
        private bool _displayBusinessNames;
        private bool _displayEntityNames;
        private bool _displayEntityType;
        private bool _displayAbnStatus;
        private bool _displayGstStatus;
        private bool _displayMainBusinessLocation;
        private bool _displayTradingNames;
        private bool _displayASICNumber;
        private bool _displayCharityTax;
        private bool _hasTaxConcessions;
        private bool _displayDGR;
        private bool _hasDGRFunds;
        /// <summary>
        /// Starts at zero so the To column is hidden, matching the Current view that
        /// DisplayRecordType begins with. With star widths 50 and 25 and To at zero, Description
        /// takes two thirds of the remaining width and From one third; with To at 25 stars the
        /// split is 50/25/25 out of 100.
        /// </summary>
        private GridLength _toColumnWidth = 0;
        /// <summary>
        /// The builders only append to HistoricalRecords and CurrentRecords of these instances and
        /// never replace them, so the section setters below are not used during construction.
        /// </summary>
        private DescriptionAndDatesDisplayRecords _businessNames = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _entityNames = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _abnStatuses = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _gstStatuses = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _mainBusinessLocations = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _tradingNames = new DescriptionAndDatesDisplayRecords();
        /// <summary>
        /// ASIC number, DGR endorsement and both dates start as empty strings, which is what
        /// bindings see when no builder sets them.
        /// </summary>
        private string _asicNumber = string.Empty;
        private DescriptionAndDatesDisplayRecords _charityType = new DescriptionAndDatesDisplayRecords();
        private DescriptionAndDatesDisplayRecords _taxConcessions = new DescriptionAndDatesDisplayRecords();
        private string _dgrEndorsement = string.Empty;
        private DescriptionAndDatesDisplayRecords _dgrFunds = new DescriptionAndDatesDisplayRecords();
        private string _dateLastUpdated = string.Empty;
        private string _dateRetrieved = string.Empty;

        #endregion

        #region Public variables

        /// <summary>
        /// Gets or sets the display record type.
        /// </summary>
        /// <value>The display record type.</value>
        public ValidatableObject<RecordViewModel, ABNRecordType> DisplayRecordType { get; set; }

        /// <summary>
        /// Gets or sets the payload for the result to display.
        /// </summary>
        /// <value>The payload for the result to display.</value>
        public Payload ResultPayload { get; set; }

        /// <value>To column width.</value>
        public GridLength ToColumnWidth
        {
            get => _toColumnWidth;
            set
            {
                _toColumnWidth = value;
                // Raises a notification on every assignment, even an unchanged value, unlike the
                // setters that compare first.
                TriggerPropertyChanged(nameof(ToColumnWidth));
            }
        }

        /// <value>Should show historical records.</value>
        public bool ShowHistoricalRecords
        {
            get => _showHistoricalRecords;
            set
            {
                _showHistoricalRecords = value;
                TriggerPropertyChanged(nameof(ShowHistoricalRecords));
            }
        }

        /// <value>Selected record type.</value>
        public int SelectedRecordType
        {
            get => _selectedRecordType;
            set
            {
                // Guarded setters skip the notification when the new value equals the stored one;
                // re-selecting the same integer raises nothing here, though the command can still
                // run.
                if (_selectedRecordType == value)
                    return;

                _selectedRecordType = value;
                TriggerPropertyChanged(nameof(SelectedRecordType));
            }
        }

        /// <value>Business entity result.</value>
        public ResponseBusinessEntity BusinessEntity { get; set; }

        /// <value>Selected record type command.</value>
        public ICommand SelectedRecordTypeCommand { get; set; }

        /// <value>Status color.</value>
        public Color StatusColor
        {
            get => _statusColor;
            set
            {
                if (_statusColor == value)
                    return;

                _statusColor = value;
                TriggerPropertyChanged(nameof(StatusColor));
            }
        }

        /// <value>Entity name.</value>
        public string EntityName
        {
            get => _entityName;
            set
            {
                if (_entityName == value)
                    return;

                _entityName = value;
                TriggerPropertyChanged(nameof(EntityName));
            }
        }

        /// <value>ABN status.</value>
        public string ABNStatus
        {
            get => _abnStatus;
            set
            {
                if (_abnStatus == value)
                    return;

                _abnStatus = value;
                TriggerPropertyChanged(nameof(ABNStatus));
            }
        }

        /// <value>GST status.</value>
        public DescriptionAndDatesItem GSTStatus
        {
            get => _gstStatus;
            set
            {
                if (_gstStatus == value)
                    return;

                _gstStatus = value;
                TriggerPropertyChanged(nameof(GSTStatus));
            }
        }

        /// <value>Entity type.</value>
        public string EntityType
        {
            get => _entityType;
            set
            {
                if (_entityType == value)
                    return;

                _entityType = value;
                TriggerPropertyChanged(nameof(EntityType));
            }
        }

        /// <value>Main business location.</value>
        public string MainBusinessLocation
        {
            get => _mainBusinessLocation;
            set
            {
                if (_mainBusinessLocation == value)
                    return;

                _mainBusinessLocation = value;
                TriggerPropertyChanged(nameof(MainBusinessLocation));
            }
        }

        /// <value>Display business names section.</value>
        public bool DisplayBusinessNames
        {
            get => _displayBusinessNames;
            set
            {
                _displayBusinessNames = value;
                TriggerPropertyChanged(nameof(DisplayBusinessNames));
            }
        }

        /// <value>Business names.</value>
        public DescriptionAndDatesDisplayRecords BusinessNames
        {
            get => _businessNames;
            set
            {
                _businessNames = value;
                TriggerPropertyChanged(nameof(BusinessNames));
            }
        }

        /// <value>Display entity names section.</value>
        public bool DisplayEntityNames
        {
            get => _displayEntityNames;
            set
            {
                _displayEntityNames = value;
                TriggerPropertyChanged(nameof(DisplayEntityNames));
            }
        }

        /// <value>Display entity type section.</value>
        public bool DisplayEntityType
        {
            get => _displayEntityType;
            set
            {
                _displayEntityType = value;
                TriggerPropertyChanged(nameof(DisplayEntityType));
            }
        }

        /// <value>Entity names.</value>
        public DescriptionAndDatesDisplayRecords EntityNames
        {
            get => _entityNames;
            set
            {
                _entityNames = value;
                TriggerPropertyChanged(nameof(EntityNames));
            }
        }

        /// <value>Display ABN status section.</value>
        public bool DisplayAbnStatus
        {
            get => _displayAbnStatus;
            set
            {
                _displayAbnStatus = value;
                TriggerPropertyChanged(nameof(DisplayAbnStatus));
            }
        }

        /// <value>ABN statuses.</value>
        public DescriptionAndDatesDisplayRecords AbnStatuses
        {
            get => _abnStatuses;
            set
            {
                _abnStatuses = value;
                TriggerPropertyChanged(nameof(AbnStatuses));
            }
        }

        /// <value>Display GST status section.</value>
        public bool DisplayGstStatus
        {
            get => _displayGstStatus;
            set
            {
                _displayGstStatus = value;
                TriggerPropertyChanged(nameof(DisplayGstStatus));
            }
        }

        /// <value>GST statuses.</value>
        public DescriptionAndDatesDisplayRecords GstStatuses
        {
            get => _gstStatuses;
            set
            {
                _gstStatuses = value;
                TriggerPropertyChanged(nameof(GstStatuses));
            }
        }

        /// <value>Display main business location section.</value>
        public bool DisplayMainBusinessLocation
        {
            get => _displayMainBusinessLocation;
            set
            {
                _displayMainBusinessLocation = value;
                TriggerPropertyChanged(nameof(DisplayMainBusinessLocation));
            }
        }

        /// <value>Main business locations.</value>
        public DescriptionAndDatesDisplayRecords MainBusinessLocations
        {
            get => _mainBusinessLocations;
            set
            {
                _mainBusinessLocations = value;
                TriggerPropertyChanged(nameof(MainBusinessLocations));
            }
        }

        /// <value>Display trading names section.</value>
        public bool DisplayTradingNames
        {
            get => _displayTradingNames;
            set
            {
                _displayTradingNames = value;
                TriggerPropertyChanged(nameof(DisplayTradingNames));
            }
        }

        /// <value>Trading names.</value>
        public DescriptionAndDatesDisplayRecords TradingNames
        {
            get => _tradingNames;
            set
            {
                _tradingNames = value;
                TriggerPropertyChanged(nameof(TradingNames));
            }
        }

        /// <value>Display ASIC number section.</value>
        public bool DisplayASICNumber
        {
            get => _displayASICNumber;
            set
            {
                _displayASICNumber = value;
                TriggerPropertyChanged(nameof(DisplayASICNumber));
            }
        }

        /// <value>ASIC number.</value>
        public string ASICNumber
        {
            get => _asicNumber;
            set
            {
                _asicNumber = value;
                TriggerPropertyChanged(nameof(ASICNumber));
            }
        }

        /// <value>Display charity record section.</value>
        public bool DisplayCharityTax
        {
            get => _displayCharityTax;
            set
            {
                _displayCharityTax = value;
                TriggerPropertyChanged(nameof(DisplayCharityTax));
            }
        }

        /// <value>Charity type.</value>
        public DescriptionAndDatesDisplayRecords CharityType
        {
            get => _charityType;
            set
            {
                _charityType = value;
                TriggerPropertyChanged(nameof(CharityType));
            }
        }

        /// <value>Has tax concessions.</value>
        public bool HasTaxConcessions
        {
            get => _hasTaxConcessions;
            set
            {
                _hasTaxConcessions = value;
                TriggerPropertyChanged(nameof(HasTaxConcessions));
            }
        }

        /// <value>Tax concessions.</value>
        public DescriptionAndDatesDisplayRecords TaxConcessions
        {
            get => _taxConcessions;
            set
            {
                _taxConcessions = value;
                TriggerPropertyChanged(nameof(TaxConcessions));
            }
        }

        /// <value>Display DGR page section.</value>
        public bool DisplayDGR
        {
            get => _displayDGR;
            set
            {
                _displayDGR = value;
                TriggerPropertyChanged(nameof(DisplayDGR));
            }
        }

        /// <value>DGR endorsement.</value>
        public string DGREndorsement
        {
            get => _dgrEndorsement;
            set
            {
                if (_dgrEndorsement == value)
                    return;

                _dgrEndorsement = value;
                TriggerPropertyChanged(nameof(DGREndorsement));
            }
        }

        /// <value>Value for if there are DGR funds.</value>
        public bool HasDGRFunds
        {
            get => _hasDGRFunds;
            set
            {
                if (_hasDGRFunds == value)
                    return;

                _hasDGRFunds = value;
                TriggerPropertyChanged(nameof(HasDGRFunds));
            }
        }

        /// <value>DGR funds.</value>
        public DescriptionAndDatesDisplayRecords DGRFunds
        {
            get => _dgrFunds;
            set
            {
                _dgrFunds = value;
                TriggerPropertyChanged(nameof(DGRFunds));
            }
        }

        /// <value>Date last updated.</value>
        public string DateLastUpdated
        {
            get => _dateLastUpdated;
            set
            {
                _dateLastUpdated = value;
                TriggerPropertyChanged(nameof(DateLastUpdated));
            }
        }

        /// <value>Date retrieved.</value>
        public string DateRetrieved
        {
            get => _dateRetrieved;
            set
            {
                _dateRetrieved = value;
                TriggerPropertyChanged(nameof(DateRetrieved));
            }
        }

        #endregion

        #region Constructors
        
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordViewModel"/> class.
        /// </summary>
        public RecordViewModel(Func<AnalyticsContext> analyticsContext, Payload result) : base(analyticsContext, null)
        {
            // Stored as given; GetRecordDates later reads its Response.DateTimeRetrieved.
            ResultPayload = result;
            // For any other item type BusinessEntity stays null and every section builder skips
            // its work, leaving empty lists and false flags; CreateDisplayGSTStatus still resets
            // GSTStatus, and GetRecordDates then throws on the null entity, which
            // InitialiseProperties logs.
            if (result.Response.Item is ResponseBusinessEntity)
            {
                BusinessEntity = result.Response.Item as ResponseBusinessEntity;
            }
            
            // Runs only after BusinessEntity is assigned, because every builder reads it.
            InitialiseProperties();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Initialises the properties.
        /// </summary>
        private void InitialiseProperties()
        {
            // One try covers all builders, so an exception in any of them is logged and the
            // builders after it do not run, leaving their sections at empty defaults.
            try
            {
                // Created before any section is built, so the command exists even if a later
                // builder throws.
                SelectedRecordTypeCommand = new Command(HandleSelectedRecordType);

                // Starts in the Current view; every builder below points DisplayRecords at its
                // current list, consistent with this starting value.
                DisplayRecordType = new ValidatableObject<RecordViewModel, ABNRecordType>(this, nameof(DisplayRecordType), ABNRecordType.Current);

                CreateDisplayBusinessNames();
                CreateDisplayTradingNames();
                CreateDisplayASICNumber();
                CreateDisplayEntityNames();
                CreateDisplayABNStatus();
                CreateDisplayGSTStatus();
                CreateDisplayMainBusinessLocation();
                // Has to run before CreateDisplayDGR, because DisplayDGR reads
                // TaxConcessions.HistoricalRecords, which is filled here.
                CreateDisplayCharityTax();
                CreateDisplayDGR();
                // GetRecordDates reads BusinessEntity without a null check, so without a business
                // entity it throws here and the catch below logs it.
                GetRecordDates();
                
            }
            catch (Exception e)
            {
                e.LogError();
            }
        }

        /// <summary>
        /// Handles the property changed event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Arguments.</param>
        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The record type change arrives under the property name
                // "DisplayRecordType.Value", built here from nameof and this suffix; any other
                // property name passes straight to the base handler.
                const string VALUE = "Value";

                if (e.PropertyName == $"{nameof(DisplayRecordType)}.{VALUE}")
                {
                    // Current hides historical rows and collapses the To column to zero; any other
                    // record type shows historical rows with the To column at 25 stars.
                    if (DisplayRecordType.Value == ABNRecordType.Current)
                    {
                        ShowHistoricalRecords = false;
                        ToColumnWidth = 0;
                    }
                    else
                    {
                        ShowHistoricalRecords = true;
                        ToColumnWidth = TO_COLUMN_WIDTH;
                    }

                    // Each flag follows the list the chosen view will show, so a section with only
                    // ended records disappears in the Current view and returns in the historical
                    // one. DisplayEntityType, DisplayASICNumber and DisplayDGR are not recomputed
                    // and keep their values from construction.
                    DisplayBusinessNames = !ShowHistoricalRecords ? BusinessNames.CurrentRecords.Any() : BusinessNames.HistoricalRecords.Any();
                    DisplayTradingNames = !ShowHistoricalRecords ? TradingNames.CurrentRecords.Any() : TradingNames.HistoricalRecords.Any();
                    DisplayCharityTax = !ShowHistoricalRecords ? CharityType.CurrentRecords.Any() : CharityType.HistoricalRecords.Any();
                    HasTaxConcessions = !ShowHistoricalRecords ? TaxConcessions.CurrentRecords.Any() : TaxConcessions.HistoricalRecords.Any();
                    DisplayEntityNames = !ShowHistoricalRecords ? EntityNames.CurrentRecords.Any() : EntityNames.HistoricalRecords.Any();
                    DisplayAbnStatus = !ShowHistoricalRecords ? AbnStatuses.CurrentRecords.Any() : AbnStatuses.HistoricalRecords.Any();
                    DisplayGstStatus = !ShowHistoricalRecords ? GstStatuses.CurrentRecords.Any() : GstStatuses.HistoricalRecords.Any();
                    DisplayMainBusinessLocation = !ShowHistoricalRecords ? MainBusinessLocations.CurrentRecords.Any() : MainBusinessLocations.HistoricalRecords.Any();
                    HasDGRFunds = !ShowHistoricalRecords ? DGRFunds.CurrentRecords.Any() : DGRFunds.HistoricalRecords.Any();
                    
                    // DisplayRecords is reassigned to one of the two lists already built at
                    // construction; nothing is rebuilt on a switch.
                    MainBusinessLocations.DisplayRecords = !ShowHistoricalRecords ? MainBusinessLocations.CurrentRecords : MainBusinessLocations.HistoricalRecords;
                    BusinessNames.DisplayRecords = !ShowHistoricalRecords ? BusinessNames.CurrentRecords : BusinessNames.HistoricalRecords;
                    TradingNames.DisplayRecords = !ShowHistoricalRecords ? TradingNames.CurrentRecords : TradingNames.HistoricalRecords;
                    CharityType.DisplayRecords = !ShowHistoricalRecords ? CharityType.CurrentRecords : CharityType.HistoricalRecords;
                    TaxConcessions.DisplayRecords = !ShowHistoricalRecords ? TaxConcessions.CurrentRecords : TaxConcessions.HistoricalRecords;
                    EntityNames.DisplayRecords = !ShowHistoricalRecords ? EntityNames.CurrentRecords : EntityNames.HistoricalRecords;
                    AbnStatuses.DisplayRecords = !ShowHistoricalRecords ? AbnStatuses.CurrentRecords : AbnStatuses.HistoricalRecords;
                    GstStatuses.DisplayRecords = !ShowHistoricalRecords ? GstStatuses.CurrentRecords : GstStatuses.HistoricalRecords;
                    DGRFunds.DisplayRecords = !ShowHistoricalRecords ? DGRFunds.CurrentRecords : DGRFunds.HistoricalRecords;

                    // A screen view event is sent once per record type change and not for other
                    // property changes.
                    AnalyticsUtilities.SendScreenViewEvent(AnalyticsContext);
                }

                // The base handler runs for every property change, after the section state for a
                // record type change has been updated.
                base.OnPropertyChanged(sender, e);
            }
            catch (Exception exception)
            {
                exception.LogError();
            }
        }

        #region Section generation

        /// <summary>
        ///     Creates the display business names.
        /// </summary>
        private void CreateDisplayBusinessNames()
        {
            // Every business name goes into the historical list; names whose EffectiveTo passes
            // IsActive also go into the current list. The same item object sits in both lists, so
            // setting its EffectiveTo to CURRENT shows in both views.
            if (BusinessEntity != null)
            {
                foreach (var name in BusinessEntity.BusinessName)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(name.OrganisationName, name.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay), name.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    BusinessNames.HistoricalRecords.Add(descriptionAndDatesItem);
                    // Example: a name whose end date is in year 1 or later than now counts as
                    // active; one that ended last year stays only in the historical list with its
                    // formatted end date.
                    if (!IsActive(name.EffectiveTo)) continue;
                    descriptionAndDatesItem.EffectiveTo = CURRENT;
                    BusinessNames.CurrentRecords.Add(descriptionAndDatesItem);
                }

                // Every builder starts its section in the current view, matching
                // DisplayRecordType's initial value.
                BusinessNames.DisplayRecords = BusinessNames.CurrentRecords;
                DisplayBusinessNames = BusinessNames.DisplayRecords.Any();
            }
        }

        /// <summary>
        ///     Creates the display trading names.
        /// </summary>
        private void CreateDisplayTradingNames()
        {
            if (BusinessEntity != null)
            {
                // When MainTradingName exists, the other trading names are appended to that same
                // list from the response, so the loop covers main names first and then the others
                // in their given order.
                var mainTradingName = BusinessEntity.MainTradingName != null
                    ? BusinessEntity.MainTradingName
                    : new List<OrganisationName>();
                mainTradingName.AddRange(BusinessEntity.OtherTradingName);
                foreach (var tradingname in mainTradingName)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(tradingname.OrganisationName,
                        tradingname.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                        tradingname.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    // An active trading name gets two items: a separate current item whose end is
                    // an empty string, and the historical item whose end becomes CURRENT. The
                    // current view therefore shows no end value while the historical view shows
                    // CURRENT.
                    if (IsActive(tradingname.EffectiveTo))
                    {
                        var currentDescriptionAndDatesItem = new DescriptionAndDatesItem(tradingname.OrganisationName,
                            tradingname.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                            string.Empty);
                        TradingNames.CurrentRecords.Add(currentDescriptionAndDatesItem);
                        descriptionAndDatesItem.EffectiveTo = CURRENT;
                    }

                    // Every trading name, active or not, goes into the historical list after the
                    // active check.
                    TradingNames.HistoricalRecords.Add(descriptionAndDatesItem);
                }

                TradingNames.DisplayRecords = TradingNames.CurrentRecords;
                DisplayTradingNames = TradingNames.DisplayRecords.Any();
            }
        }

        private void CreateDisplayEntityNames()
        {
            if (BusinessEntity != null)
            {
                // An empty Item list puts the same suppressed-details placeholder into both lists,
                // so either view shows it.
                if (BusinessEntity.Item.Count != 0)
                {
                    foreach (object o in BusinessEntity.Item)
                    {
                        DescriptionAndDatesItem dnd;
                        // An IndividualName is formatted only when the entity type code is "IND";
                        // an IndividualName on any other entity type falls through to the "N/A"
                        // item, as does any object that is neither name type.
                        if (o is IndividualName name && BusinessEntity.EntityType.EntityTypeCode == "IND")
                        {
                            // Example: family "Smith", given "Jo" and an empty other given name
                            // give "Smith, Jo " with a trailing space.
                            dnd = new DescriptionAndDatesItem(name.FamilyName + ", " + name.GivenName + " " + name.OtherGivenName,
                                name.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                                name.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                            if (IsActive(name.EffectiveTo))
                            {
                                dnd.EffectiveTo = CURRENT;
                            }
                        }
                        else if (o is OrganisationName organisationName)
                        {
                            dnd = new DescriptionAndDatesItem(organisationName.OrganisationName,
                                organisationName.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                                organisationName.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                            if (IsActive(organisationName.EffectiveTo))
                            {
                                dnd.EffectiveTo = CURRENT;
                            }
                        }
                        else
                        {
                            dnd = new DescriptionAndDatesItem("N/A", string.Empty, string.Empty);
                        }

                        // All names go into the historical list in response order, active or not.
                        EntityNames.HistoricalRecords.Add(dnd);
                    }

                    // Only the first name in response order is shown as current, whether or not
                    // its end date passed IsActive.
                    var current = EntityNames.HistoricalRecords.FirstOrDefault();
                    if (current != null)
                    {
                        EntityNames.CurrentRecords.Add(current);
                    }
                }
                else
                {
                    EntityNames.CurrentRecords.Add(new DescriptionAndDatesItem("ABN details suppressed", string.Empty, string.Empty));
                    EntityNames.HistoricalRecords.Add(new DescriptionAndDatesItem("ABN details suppressed", string.Empty, string.Empty));
                }

                EntityNames.DisplayRecords = EntityNames.CurrentRecords;
                DisplayEntityNames = EntityNames.DisplayRecords.Any();

                // Only an exactly empty description hides the entity type; a null description does
                // not equal string.Empty, so DisplayEntityType is still set to true.
                if (Equals(BusinessEntity.EntityType.EntityDescription, string.Empty))
                {
                    DisplayEntityType = false;
                    return;
                }

                DisplayEntityType = true;
                EntityType = BusinessEntity.EntityType.EntityDescription;
            }
        }

        /// <summary>
        /// Creates the entity status.
        /// </summary>
        private void CreateDisplayABNStatus()
        {
            if (BusinessEntity != null)
            {
                // A null status list is treated as empty; sorting by EffectiveFrom descending puts
                // the newest status first, and that one is treated as current.
                var statuses = (BusinessEntity.EntityStatus ?? new List<EntityStatus>())
                    .OrderByDescending(x => x.EffectiveFrom).ToList();

                foreach (var status in statuses)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(status.EntityStatusCode.ToString(),
                         status.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                         status.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    AbnStatuses.HistoricalRecords.Add(descriptionAndDatesItem);
                }

                // The newest status always gets EffectiveTo CURRENT whatever its own end date, and
                // because the same item sits in both lists, the historical view shows CURRENT for
                // it too.
                if (AbnStatuses.HistoricalRecords.Any())
                {
                    var descriptionAndDatesItem = AbnStatuses.HistoricalRecords[0];
                    descriptionAndDatesItem.EffectiveTo = CURRENT;

                    // Only the exact text "Active" from EntityStatusCode.ToString() gives the
                    // active wording and first colour; any other text gives "Cancelled from" and
                    // the second colour.
                    if (descriptionAndDatesItem.Description == "Active")
                    {
                        ABNStatus = "Active from " + descriptionAndDatesItem.EffectiveFrom;
                        StatusColor = Color.FromHex("108607");
                    }
                    else
                    {
                        ABNStatus = "Cancelled from " + descriptionAndDatesItem.EffectiveFrom;
                        StatusColor = Color.FromHex("9F173F");
                    }

                    AbnStatuses.CurrentRecords.Add(descriptionAndDatesItem);
                }

                // With no statuses, CurrentRecords stays empty, DisplayAbnStatus is false and
                // ABNStatus and StatusColor keep their defaults.
                AbnStatuses.DisplayRecords = AbnStatuses.CurrentRecords;
                DisplayAbnStatus = AbnStatuses.DisplayRecords.Any();
            }
        }

        /// <summary>
        /// Creates the GST status.
        /// </summary>
        private void CreateDisplayGSTStatus()
        {
            // Reset before the null check, so GSTStatus is a new empty item even without a
            // business entity.
            GSTStatus = new DescriptionAndDatesItem();

            if (BusinessEntity != null)
            {
                // Newest registration first; the loop walks back in time, so index - 1 is always
                // the next newer registration.
                var gsts = BusinessEntity.GoodsAndServicesTax ?? new List<GoodsAndServicesTax>();
                gsts = gsts.OrderByDescending(x => x.EffectiveFrom).ToList();

                // Example: registration B starts on day S with no end, and A ended on day D before
                // that. Sorted B, A. B is active, so the summary reads "Registered from" B's start
                // and B ends CURRENT. A has ended, so a Cancelled row from D+1 to S-1 is added
                // before A's Registered row, giving Registered B, Cancelled, Registered A.
                for (var index = 0; index < gsts.Count(); index++)
                {
                    var gst = gsts[index];
                    var descriptionAndDatesItem = new DescriptionAndDatesItem();
                    descriptionAndDatesItem.EffectiveFrom = gst.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay);
                    descriptionAndDatesItem.Description = "Registered";

                    if (IsActive(gsts[index].EffectiveTo))
                    {
                        // The summary is overwritten for each active registration, so with several
                        // active ones the last in the loop, the oldest by start date, sets it.
                        GSTStatus.Description = "Registered from " + descriptionAndDatesItem.EffectiveFrom;
                        descriptionAndDatesItem.EffectiveTo = CURRENT;
                    }
                    else
                    {
                        descriptionAndDatesItem.EffectiveTo = gst.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay);
                    }

                    // An ended registration is preceded by a Cancelled gap starting the day after
                    // it ended; for the newest one (index 0) the gap runs to CURRENT, otherwise it
                    // ends the day before the next newer registration started.
                    if (!IsActive(gst.EffectiveTo))
                    {
                        var historicalGstItem = new DescriptionAndDatesItem();
                        historicalGstItem.Description = "Cancelled";
                        historicalGstItem.EffectiveFrom = gst.EffectiveTo.AddDays(1).ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay);
                        if (index == 0)
                        {
                            historicalGstItem.EffectiveTo = CURRENT;
                        }
                        else
                        {
                            historicalGstItem.EffectiveTo = gsts[index - 1].EffectiveFrom.AddDays(-1)
                                .ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay);
                        }

                        GstStatuses.HistoricalRecords.Add(historicalGstItem);
                    }

                    // The Registered row is added after its Cancelled gap, which keeps the list
                    // newest first.
                    GstStatuses.HistoricalRecords.Add(descriptionAndDatesItem);
                }

                // No registrations gives a single placeholder row; otherwise a Cancelled first row
                // means the newest registration has ended.
                if (gsts.Count < 1)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem("No current or historical GST registrations", string.Empty,
                        string.Empty);
                    GstStatuses.HistoricalRecords.Add(descriptionAndDatesItem);
                    GSTStatus.Description = "Not currently registered for GST";
                }
                else if (GstStatuses.HistoricalRecords.First().Description == "Cancelled")
                {
                    GSTStatus.Description = "Not currently registered for GST";
                }

                // The current view shows just the first historical row: the newest registration,
                // its trailing Cancelled gap, or the placeholder. The list always has at least one
                // row here, so DisplayGstStatus is true.
                var gstItem = GstStatuses.HistoricalRecords.FirstOrDefault();
                GstStatuses.CurrentRecords.Add(gstItem);
                GstStatuses.DisplayRecords = GstStatuses.CurrentRecords;
                DisplayGstStatus = GstStatuses.DisplayRecords.Any();
            }
        }

        /// <summary>
        /// Creates the main business location.
        /// </summary>
        private void CreateDisplayMainBusinessLocation()
        {
            if (BusinessEntity != null)
            {
                // Location text is state code and postcode; a null list is treated as empty and
                // addresses are sorted newest first.
                var addresses = (BusinessEntity.MainBusinessPhysicalAddress ?? new List<AddressDetails>())
                    .OrderByDescending(x => x.EffectiveFrom).ToList();

                foreach (var address in addresses)
                {
                    var descriptionAndDatesItem =
                        new DescriptionAndDatesItem(address.StateCode + " " + address.Postcode,
                            address.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                            address.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    MainBusinessLocations.HistoricalRecords.Add(descriptionAndDatesItem);
                }

                // Only the newest address becomes current, and its end becomes CURRENT only when
                // the formatted EffectiveTo is exactly an empty string; null or any date text is
                // kept as is.
                var current = MainBusinessLocations.HistoricalRecords.FirstOrDefault();

                if (current is { EffectiveTo : "" })
                    current.EffectiveTo = CURRENT;

                if (current != null) MainBusinessLocations.CurrentRecords.Add(current);

                MainBusinessLocations.DisplayRecords = MainBusinessLocations.CurrentRecords;
                DisplayMainBusinessLocation = MainBusinessLocations.DisplayRecords.Any();
            }
        }

        private void CreateDisplayASICNumber()
        {
            // The ASIC section is shown only for a non-empty number; otherwise DisplayASICNumber
            // and ASICNumber keep their defaults of false and empty.
            if (BusinessEntity != null && !string.IsNullOrEmpty(BusinessEntity.ASICNumber))
            {
                DisplayASICNumber = true;
                ASICNumber = BusinessEntity.ASICNumber;
            }
        }

        private void CreateDisplayCharityTax()
        {
            if (BusinessEntity != null)
            {
                // Charity types and tax concession endorsements follow the business-name pattern:
                // every record goes into the historical list, and records passing IsActive also go
                // into the current list, with their end read as CURRENT in both views.
                foreach (var charity in BusinessEntity.CharityType)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(charity.CharityTypeDescription,
                        charity.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                        charity.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    CharityType.HistoricalRecords.Add(descriptionAndDatesItem);
                    if (!IsActive(charity.EffectiveTo)) continue;
                    descriptionAndDatesItem.EffectiveTo = CURRENT;
                    CharityType.CurrentRecords.Add(descriptionAndDatesItem);
                }

                CharityType.DisplayRecords = CharityType.CurrentRecords;
                DisplayCharityTax = CharityType.DisplayRecords.Any();

                // Tax concessions have their own flag, HasTaxConcessions; DisplayCharityTax
                // reflects only charity types.
                foreach (var concession in BusinessEntity.TaxConcessionCharityEndorsement)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(concession.EndorsementType,
                        concession.EffectiveFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                        concession.EffectiveTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    TaxConcessions.HistoricalRecords.Add(descriptionAndDatesItem);
                    if (!IsActive(concession.EffectiveTo)) continue;
                    descriptionAndDatesItem.EffectiveTo = CURRENT;
                    TaxConcessions.CurrentRecords.Add(descriptionAndDatesItem);
                }

                TaxConcessions.DisplayRecords = TaxConcessions.CurrentRecords;
                HasTaxConcessions = TaxConcessions.DisplayRecords.Any();
            }
        }
        
        private void CreateDisplayDGR()
        {
            // Used both when no endorsement exists and when both endorsement dates pass IsActive.
            var notEntitledString = "Not entitled to receive tax deductible gifts";

            if (BusinessEntity != null)
            {
                // Only the first endorsement in the response is examined.
                var endorsement = BusinessEntity.DGREndorsement.FirstOrDefault();
                // Cases are tried in order, so the combined check has to stay ahead of the
                // EndorsedTo-only case. When EndorsedTo fails IsActive, no case matches and
                // DGREndorsement keeps its earlier value, empty at construction.
                switch (endorsement)
                {
                    case null:
                        DGREndorsement = notEntitledString;
                        break;
                    case { } when IsActive(endorsement.EndorsedTo) && IsActive(endorsement.EndorsedFrom):
                        DGREndorsement = notEntitledString;
                        break;
                    case { } when IsActive(endorsement.EndorsedTo):
                        DGREndorsement = "Endorsed DGR from " + endorsement.EndorsedFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay);
                        break;
                }

                // Each fund is named after its first DGRFundName entry, dated by its endorsement,
                // and split into historical and current lists like the other sections.
                foreach (var dgrFund in BusinessEntity.DGRFund)
                {
                    var descriptionAndDatesItem = new DescriptionAndDatesItem(dgrFund.DGRFundName.FirstOrDefault().OrganisationName,
                        dgrFund.EndorsedFrom.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay),
                        dgrFund.EndorsedTo.ToFormattedDateTime(DateTimeFormat.ShortMonthDisplay));
                    DGRFunds.HistoricalRecords.Add(descriptionAndDatesItem);
                    if (!IsActive(dgrFund.EndorsedTo)) continue;
                    descriptionAndDatesItem.EffectiveTo = CURRENT;
                    DGRFunds.CurrentRecords.Add(descriptionAndDatesItem);
                }

                // An entity of type code "IND" gets the DGR section only when it has tax
                // concession or DGR fund records of any date; every other entity type always gets
                // it.
                DisplayDGR = BusinessEntity.EntityType.EntityTypeCode != "IND" ||
                             TaxConcessions.HistoricalRecords.Any() || DGRFunds.HistoricalRecords.Any();
                DGRFunds.DisplayRecords = DGRFunds.CurrentRecords;
                HasDGRFunds = DGRFunds.DisplayRecords.Any();
            }
        }
        #endregion

        /// <summary>
        ///     Gets the record dates.
        /// </summary>
        private void GetRecordDates()
        {
            // Both dates use the full month format, while the section rows use the short month
            // format.
            DateLastUpdated = BusinessEntity.RecordLastUpdatedDate.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay);
            DateRetrieved = ResultPayload.Response.DateTimeRetrieved.ToFormattedDateTime(DateTimeFormat.FullMonthDisplay);
        }

        /// <summary>
        /// Determines if a record is currently active.
        /// </summary>
        /// <param name="dateTo">Date to.</param>
        /// <returns>Boolean</returns>
        private bool IsActive(DateTime dateTo)
        {
            // A date in year 1, the year of DateTime.MinValue and of default(DateTime), counts as
            // open-ended; any other date is active only while it is later than the local now.
            // Example: an end date tomorrow is active, yesterday is not.
            return dateTo.Year == DateTime.MinValue.Year || dateTo > DateTime.Now;
        }

        /// <summary>
        ///     Handles the selected record type.
        /// </summary>
        /// <param name="obj"></param>
        private void HandleSelectedRecordType(object obj)
        {
            // The command parameter is ignored; the integer in SelectedRecordType is cast to
            // ABNRecordType, and when that assignment raises the "DisplayRecordType.Value" change,
            // OnPropertyChanged switches the sections.
            DisplayRecordType.Value = (ABNRecordType)SelectedRecordType;
        }

        #endregion
    }
}

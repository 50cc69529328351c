/*
 * Holds three observable lists of description and date entries as bindable properties: display,
 * current and historical. Replacing a whole list raises a property-changed notification through
 * TriggerPropertyChanged from BaseModel. Adding or removing items inside a list is reported by the
 * ObservableCollection itself. DescriptionAndDatesItem is a plain entry of three strings, with the
 * dates kept as text rather than parsed values.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using PRIBEZA.App.Models;

namespace PRIBEZA.App.ViewModels.ABNLookup
{

    public class DescriptionAndDatesDisplayRecords : BaseModel
    {
        /// <summary>
        /// Each list starts empty, so a view bound before any assignment sees an empty list rather
        /// than null.
        /// </summary>
        private ObservableCollection<DescriptionAndDatesItem> _displayRecords = new ObservableCollection<DescriptionAndDatesItem>();
        public ObservableCollection<DescriptionAndDatesItem> DisplayRecords
        {
            get { return _displayRecords; }
            set
            {
                // There is no equality check, so every assignment raises the notification, even
                // when the same instance is assigned again.
                _displayRecords = value;
                TriggerPropertyChanged(nameof(DisplayRecords));
            }
        }

        private ObservableCollection<DescriptionAndDatesItem> _currentRecords = new ObservableCollection<DescriptionAndDatesItem>();
        public ObservableCollection<DescriptionAndDatesItem> CurrentRecords
        {
            get { return _currentRecords; }
            set
            {
                _currentRecords = value;
                TriggerPropertyChanged(nameof(CurrentRecords));
            }
        }

        private ObservableCollection<DescriptionAndDatesItem> _historicalRecords = new ObservableCollection<DescriptionAndDatesItem>();
        public ObservableCollection<DescriptionAndDatesItem> HistoricalRecords
        {
            get { return _historicalRecords; }
            set
            {
                _historicalRecords = value;
                TriggerPropertyChanged(nameof(HistoricalRecords));
            }
        }
    }

    /// <summary>
    /// This class has no base type and raises no change events, so editing an item's properties
    /// after it is in a list does not refresh bound views.
    /// </summary>
    public class DescriptionAndDatesItem
    {
        /// <summary>
        /// The parameterless constructor leaves all three properties as empty strings, while the
        /// other constructor stores whatever it is given, including null.
        /// </summary>
        public string Description { get; set; } = string.Empty;
        public string EffectiveFrom { get; set; } = string.Empty;
        public string EffectiveTo { get; set; } = string.Empty;

        /// <summary>
        /// A Constructor
        /// </summary>
        /// <param name="description">The BEN description.</param>
        /// <param name="effectiveFrom">The effective from date.</param>
        /// <param name="effectiveTo">The effective to date.</param>
        public DescriptionAndDatesItem(string description, string effectiveFrom, string effectiveTo)
        {
                Description = description;
                EffectiveFrom = effectiveFrom;
                EffectiveTo = effectiveTo;
        }

        /// <summary>
        /// A Constructor
        /// </summary>
        public DescriptionAndDatesItem()
        { 
        }
    }
}

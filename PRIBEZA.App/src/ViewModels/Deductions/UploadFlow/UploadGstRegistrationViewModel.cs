/*
 * Asks when in the year the business was registered for GST and writes the answer into the shared
 * upload model before pushing the summary page. The picker's index maps through the fixed Options
 * array, with -1 meaning no answer. Only the part-of-the-year answer uses the date ranges the user
 * adds. Next validates first, then sets RegisteredForGst, RegisteredForGstWholeYear and
 * GSTRegisteredDates together, the fields the base class's GST calculation reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Utilities;
using PRIBEZA.App.Views.Deductions.UploadFlow;
using PRIBEZA.App.Models;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.ViewModels.ListItems;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Deductions.UploadFlow
{
    /// <summary>
    /// Whether the business was registered for GST in the year, and when: its answer decides the
    /// GST taken off the amounts uploaded.
    /// </summary>
    public class UploadGstRegistrationViewModel : BaseUploadViewModel<UploadGstRegistrationViewModel>
    {
        /// <summary>
        /// The order of this array is the order of the picker's items, so an index taken from
        /// GstOptions picks the matching member here.
        /// </summary>
        private static readonly GstOptionType[] Options = { GstOptionType.AllOfTheYear, GstOptionType.PartOfTheYear, GstOptionType.NoneOfTheYear };
        private int _selectedGstOptionIndex = -1;
        private string _errorMessage;

        public UploadGstRegistrationViewModel(Func<AnalyticsContext> analyticsContext, DeductionsUploadModel modelData) : base(analyticsContext, modelData)
        {
        }

        public List<string> GstOptions => Options.Select(x => x.GetDescription()).ToList();

        public int SelectedGstOptionIndex
        {
            get => _selectedGstOptionIndex;
            set
            {
                if (SetProperty(ref _selectedGstOptionIndex, value))
                {
                    // IsPartOfTheYear has no setter, so its change is raised here to refresh
                    // whatever binds to it.
                    TriggerPropertyChanged(nameof(IsPartOfTheYear));
                }
            }
        }

        /// <summary>
        /// Any negative index counts as not selected.
        /// </summary>
        public GstOptionType SelectedGstOption => SelectedGstOptionIndex < 0 ? GstOptionType.NotSelected : Options[SelectedGstOptionIndex];

        public bool IsPartOfTheYear => SelectedGstOption == GstOptionType.PartOfTheYear;

        /// <summary>
        /// The periods of the year the business was registered for GST.
        /// </summary>
        public ObservableCollection<DateRangeListItemViewModel> DateRanges { get; } = new ObservableCollection<DateRangeListItemViewModel>();

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// Each new range starts as the whole financial year: from its first day to its last day,
        /// with the end's time part dropped.
        /// </summary>
        public ICommand AddDateRangeCommand => new Command(() => DateRanges.Add(new DateRangeListItemViewModel
        {
            StartDate = new ValidatableObject<UploadGstRegistrationViewModel, DateTime>(this, "StartDate", ModelData.FinancialYear.GetStartOfFinancialYearDateTime()),
            EndDate = new ValidatableObject<UploadGstRegistrationViewModel, DateTime>(this, "EndDate", ModelData.FinancialYear.GetEndOfFinancialYearDateTime().Date)
        }));

        public ICommand NextCommand => new Command(async () => await Next());

        /// <summary>
        /// Keeps the answer and goes on to the review; an answer missing, or a part of the year with no valid
        /// period, shows why instead.
        /// </summary>
        private async Task Next()
        {
            // Part of the year needs at least one range, and every range must be valid. A
            // whole-year or no-year answer ignores the ranges.
            if (SelectedGstOption == GstOptionType.NotSelected || (IsPartOfTheYear && (!DateRanges.Any() || DateRanges.Any(x => !x.IsValid))))
            {
                // A missing answer is reported first; otherwise the problem lies in the periods.
                ErrorMessage = SelectedGstOption == GstOptionType.NotSelected ? "Choose when you were registered for GST." : "Add the periods you were registered for GST, each starting before it ends.";
                return;
            }

            ErrorMessage = null;
            // Part of the year counts as registered but not for the whole year, so GST is then
            // taken off only for income dated inside a listed period.
            ModelData.RegisteredForGst = SelectedGstOption != GstOptionType.NoneOfTheYear;
            ModelData.RegisteredForGstWholeYear = SelectedGstOption == GstOptionType.AllOfTheYear;
            // Ranges added before switching away from part of the year are not kept; the model
            // gets an empty list instead.
            ModelData.GSTRegisteredDates = IsPartOfTheYear ? DateRanges.Select(x => x.ToDateRangeModel()).ToList() : new List<DateRangeModel>();
            await AppNavigation.PushPage(new UploadSummaryView(ModelData));
        }
    }
}

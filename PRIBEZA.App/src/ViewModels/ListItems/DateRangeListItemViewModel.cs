/*
 * Backs one editable date range row and checks that the start date is not after the end date.
 * Assigning StartDate or EndDate subscribes to that object's changes. Any change to Value then
 * runs ValidateDateRange. That method sets the same error text and validity on both dates. It then
 * calls DataChangedHandler and notifies ErrorMessage and IsValid. Both dates must be assigned
 * before either one's value changes, because the validation reads both of them.
 */
using System;
using System.ComponentModel;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;
using static PRIBEZA.App.Utilities.ServiceUtilities;
using PRIBEZA.App.ViewModels.Deductions.UploadFlow;

namespace PRIBEZA.App.ViewModels.ListItems
{
    public class DateRangeListItemViewModel : ListItemViewModel
    {
        /// <summary>
        /// This is invoked after every validation, whether the range is valid or not.
        /// </summary>
        public Action DataChangedHandler { get; set; }
        public Action DeleteHandler { get; set; }
        private ValidatableObject<UploadGstRegistrationViewModel, DateTime> _startDate;
        private ValidatableObject<UploadGstRegistrationViewModel, DateTime> _endDate;

        /// <summary>
        /// On finalisation, the handlers are detached from both date objects.
        /// </summary>
        ~DateRangeListItemViewModel()
        {
            if (StartDate != null) StartDate.PropertyChanged -= StartDate_PropertyChanged;
            if (EndDate != null) EndDate.PropertyChanged   -= EndDate_PropertyChanged;
        }

        public ValidatableObject<UploadGstRegistrationViewModel, DateTime> StartDate
        {
            get => _startDate;
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    // The handler is attached to the newly assigned object only.
                    StartDate.PropertyChanged += StartDate_PropertyChanged;
                }
            }
        }

        private void StartDate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only Value changes start validation. The ErrorText and IsValid changes that
                // ValidateDateRange makes do not trigger it again.
                if (e.PropertyName == nameof(StartDate.Value))
                {
                    ValidateDateRange();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public ValidatableObject<UploadGstRegistrationViewModel, DateTime> EndDate
        {
            get => _endDate;
            set
            {
                if (_endDate != value)
                {
                    _endDate = value;
                    EndDate.PropertyChanged += EndDate_PropertyChanged;
                }
            }
        }

        private void EndDate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == nameof(EndDate.Value))
                {
                    ValidateDateRange();
                }
            }
            catch (Exception ex)
            {
                Logging.LogError(ex);
            }
        }

        public string ErrorMessage
        {
            get
            {                
                // The start date's error is shown first. Since validation sets the same text on
                // both dates, they normally agree.
                if (!string.IsNullOrWhiteSpace(StartDate.ErrorText)) return StartDate.ErrorText;                
                if (!string.IsNullOrWhiteSpace(EndDate.ErrorText)) return EndDate.ErrorText;                
                return string.Empty;
            }
        }

        private void ValidateDateRange()
        {            
            // For example, a start date of 1 March with an end date of 28 February compares above
            // zero, so both dates are marked invalid with VAL0001. Equal dates pass.
            if ((DateTime.Compare(StartDate.Value, EndDate.Value)) > 0)
            {
                StartDate.ErrorText = EndDate.ErrorText = AppText.VAL0001;
                StartDate.IsValid = EndDate.IsValid = false;
            }
            else
            {
                StartDate.ErrorText = EndDate.ErrorText = string.Empty;
                StartDate.IsValid = EndDate.IsValid = true;
            }

            DataChangedHandler?.Invoke();
            TriggerPropertyChanged(nameof(ErrorMessage));
            TriggerPropertyChanged(nameof(IsValid));
        }

        /// <summary>
        /// This reads both dates, so it needs StartDate and EndDate to be assigned.
        /// </summary>
        public bool IsValid => StartDate.IsValid && EndDate.IsValid;

        /// <summary>
        /// The model copies the two current values, whatever their validity.
        /// </summary>
        public DateRangeModel ToDateRangeModel()
        {
            return new DateRangeModel {StartDate = StartDate.Value, EndDate = EndDate.Value};
        }        
    }
}

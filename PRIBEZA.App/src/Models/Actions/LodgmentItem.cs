using System;
using PRIBEZA.App.Common;

namespace PRIBEZA.App.Models.Actions
{
    /// <summary>
    /// A lodgment the user has to act on, built from a lodgment view and its account summary.
    /// </summary>
    public class LodgmentItem : BaseModel
    {
        /// <summary>
        /// The client account the lodgment belongs to.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// The account type code, e.g. 140 for income tax.
        /// </summary>
        public int AccountTypeCode { get; set; }

        /// <summary>
        /// The account's display name.
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// The period in words, e.g. "Jul 2022 - Jun 2023".
        /// </summary>
        public string AccountPeriod { get; set; }

        /// <summary>
        /// The first day of the period.
        /// </summary>
        public DateTime AccountPeriodBeginDate { get; set; }

        /// <summary>
        /// The last day of the period.
        /// </summary>
        public DateTime AccountPeriodEndDate { get; set; }

        /// <summary>
        /// The form id, e.g. 1001 for a business activity statement.
        /// </summary>
        public int FormId { get; set; }

        /// <summary>
        /// The form type code, e.g. 90030 for a tax return.
        /// </summary>
        public int FormTypeCode { get; set; }

        /// <summary>
        /// The form status code; 113 is a form in progress.
        /// </summary>
        public int FormStatusCode { get; set; }

        /// <summary>
        /// The form transaction, used to resume a form in progress.
        /// </summary>
        public long FormTransactionId { get; set; }

        /// <summary>
        /// The kind of form in words.
        /// </summary>
        public string FormType { get; set; }

        /// <summary>
        /// The text shown for the lodgment; items without one are not shown.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// When the lodgment is due.
        /// </summary>
        public DateTime LodgmentDueDate { get; set; }

        /// <summary>
        /// When the payment is due.
        /// </summary>
        public DateTime PaymentDueDate { get; set; }

        /// <summary>
        /// The lodgment due date as display text.
        /// </summary>
        public string DueDate { get; set; }

        /// <summary>
        /// True when the lodgment is past its due date.
        /// </summary>
        public bool IsOverdue { get; set; }

        /// <summary>
        /// False for forms that cannot be lodged from here.
        /// </summary>
        public bool CanLodge { get; set; }

        private MyTaxMode _action;

        /// <summary>
        /// What the user can do: prepare, resume or lodge.
        /// </summary>
        public MyTaxMode Action
        {
            get => _action;
            set
            {
                _action = value;
                TriggerPropertyChanged();
            }
        }

        private bool _isAvailable;

        /// <summary>
        /// False when the action needs a newer version of the app.
        /// </summary>
        public bool IsAvailable
        {
            get => _isAvailable;
            set
            {
                _isAvailable = value;
                TriggerPropertyChanged();
            }
        }

        private bool _hasExternalNavigation;

        /// <summary>
        /// True when the action opens an outside site rather than a screen of the app.
        /// </summary>
        public bool HasExternalNavigation
        {
            get => _hasExternalNavigation;
            set
            {
                _hasExternalNavigation = value;
                TriggerPropertyChanged();
            }
        }
    }
}

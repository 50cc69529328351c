namespace PRIBEZA.App.Models.Actions
{
    /// <summary>
    /// An amount the user owes on an account or role.
    /// </summary>
    public class PaymentItem : BaseModel
    {
        /// <summary>
        /// The client account owing.
        /// </summary>
        public string AccountId { get; set; }

        /// <summary>
        /// The account type code.
        /// </summary>
        public string AccountTypeCode { get; set; }

        /// <summary>
        /// The account type, or the role name for a role payment.
        /// </summary>
        public string AccountTypeDescription { get; set; }

        /// <summary>
        /// The account's display name.
        /// </summary>
        public string AccountName { get; set; }

        /// <summary>
        /// The amount owing.
        /// </summary>
        public decimal AmountDue { get; set; }

        private bool _isOverdue;

        /// <summary>
        /// True when part of the amount is due and payable.
        /// </summary>
        public bool IsOverdue
        {
            get => _isOverdue;
            set
            {
                _isOverdue = value;
                TriggerPropertyChanged();
            }
        }

        /// <summary>
        /// The payment arrangement, or 0 when there is none.
        /// </summary>
        public long PaymentArrangementId { get; set; }

        /// <summary>
        /// True when the account has a payment arrangement.
        /// </summary>
        public bool HasPaymentArrangement { get; set; }

        /// <summary>
        /// Where the user can pay.
        /// </summary>
        public string PaymentLink { get; set; }
    }
}

/*
 * Enum of payment methods with display texts. Default, at 0, carries the "Select payment method"
 * prompt, so an unset field shows the prompt rather than a real method.
 */
using PRIBEZA.App.Attributes;

namespace PRIBEZA.App.Common
{
    public enum PaymentMethod
    {
        [Description("Select payment method")]
        Default,

        [Description("Bank transfer")]
        Transfer,

        [Description("OnlinePayment")]
        OnlinePayment,
        
        [Description("Cash")]
        Cash,

        [Description("Debit/credit card")]
        Card,

        [Description("Cheque")]
        Cheque,

        /// <summary>
        /// NotListed is the last member, with value 6.
        /// </summary>
        [Description("Not listed")]
        NotListed,
    }
}

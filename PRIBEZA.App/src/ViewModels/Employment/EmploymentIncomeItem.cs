/*
 * Holds the display values for one employment income row: the name, the income and tax text, the
 * transaction date and status, and the colour for that status.
 */
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.Employment
{
    public class EmploymentIncomeItem
    {
        /// <summary>
        /// The fourth argument, taxString, fills TaxString, and statusColor fills
        /// TransactionStatusColor. Every property is public and settable, but a later change raises
        /// no change notification.
        /// </summary>
        public EmploymentIncomeItem(string name, string income, string tax, string taxString, string transactionDate, string transactionStatus, Color statusColor)
        {
            Name = name;
            Income = income;
            Tax = tax;
            TaxString = taxString;
            TransactionDate = transactionDate;
            TransactionStatus = transactionStatus;
            TransactionStatusColor = statusColor;
        }

        public string Name { get; set; }
        public string Income { get; set; }    
        public string Tax { get; set; }   
        public string TransactionDate { get; set; }   
        public string TransactionStatus { get; set; } 
        public string TaxString { get; set; }   
        public Color TransactionStatusColor { get; set; }
    }
}

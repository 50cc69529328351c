using System;
using System.Windows.Input;
using PRIBEZA.App.Extensions;
using PRIBEZA.App.Models.Services;

namespace PRIBEZA.App.ViewModels.Accounts
{
    /// <summary>
    /// One account on the accounts screen: its name, balance, the amount overdue, and what can be
    /// paid on it.
    /// </summary>
    public class AccountItem
    {
        /// <summary>
        /// A positive balance is owed (a debit), a negative one is held in credit. The due and
        /// payable amount of the account's balance summary, when there is one, is overdue.
        /// </summary>
        public AccountItem(AccountType accountType, GetAccountListSummary3ResponseModel.AccountSummaryDetailModel account, decimal? dueAndPayableAmount)
        {
            var balance = account.ClientAccountCurrentBalanceAmount ?? 0;

            AccountType = accountType;
            AccountTypeCode = account.ClientAccountTypeCode;
            AccountTypeDescription = account.AccountingTreatmentTypeConcatenateName;
            Title = account.AccountingTreatmentTypeConcatenateName ?? account.UnstructuredFullName;
            ClientAccountId = account.ClientAccountID;
            PaymentArrangementId = account.PaymentArrangementID;
            HasPaymentPlan = account.PaymentArrangementID > 0;
            BalanceText = balance == 0 ? 0m.FormatCurrency() : $"{Math.Abs(balance).FormatCurrency()} {(balance > 0 ? "DR" : "CR")}";
            DisplayOverdue = dueAndPayableAmount > 0;
            OverdueText = DisplayOverdue ? dueAndPayableAmount.FormatCurrency() : null;
            IsEligibleForPayment = balance > 0;
            IsEligibleForVoluntaryPayment = balance <= 0;
        }

        public string Title { get; }

        public AccountType AccountType { get; }

        public string AccountTypeCode { get; }

        public string AccountTypeDescription { get; }

        public string ClientAccountId { get; }

        /// <summary>
        /// Accounts are listed by account; roles of an account are not listed on their own.
        /// </summary>
        public bool IsRole => false;

        public string RoleTypeCode => null;

        public long? PaymentArrangementId { get; }

        public bool HasPaymentPlan { get; }

        public bool IsEligibleForPayment { get; }

        public bool IsEligibleForVoluntaryPayment { get; }

        public string OverdueText { get; }

        public bool DisplayOverdue { get; }

        public string BalanceText { get; }

        /// <summary>
        /// Opens the account's payment options.
        /// </summary>
        public ICommand ViewCommand { get; set; }
    }
}

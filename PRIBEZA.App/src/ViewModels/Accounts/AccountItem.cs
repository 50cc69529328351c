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
            : this(accountType, account, account.AccountingTreatmentTypeConcatenateName ?? account.UnstructuredFullName,
                   account.ClientAccountCurrentBalanceAmount, account.PaymentArrangementID, dueAndPayableAmount)
        {
        }

        /// <summary>
        /// A role of the account, listed under its role name with its own balance, payment plan and
        /// due and payable amount; its links are built from its role type code.
        /// </summary>
        public AccountItem(AccountType accountType, GetAccountListSummary3ResponseModel.AccountSummaryDetailModel account,
            GetRoleListSummaryResponseModel.RoleListDetailModel role, decimal? dueAndPayableAmount)
            : this(accountType, account, role.ClientRoleName, role.CurrentBalanceAmount, (long?)role.PaymentArrangementID, dueAndPayableAmount)
        {
            IsRole = true;
            RoleTypeCode = role.ClientRoleTypeCode;
        }

        private AccountItem(AccountType accountType, GetAccountListSummary3ResponseModel.AccountSummaryDetailModel account, string title,
            decimal? balanceAmount, long? paymentArrangementId, decimal? dueAndPayableAmount)
        {
            var balance = balanceAmount ?? 0;

            AccountType = accountType;
            AccountTypeCode = account.ClientAccountTypeCode;
            AccountTypeDescription = account.AccountingTreatmentTypeConcatenateName;
            Title = title;
            ClientAccountId = account.ClientAccountID;
            PaymentArrangementId = paymentArrangementId;
            HasPaymentPlan = paymentArrangementId > 0;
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
        /// True for a role of an account, listed on its own.
        /// </summary>
        public bool IsRole { get; }

        public string RoleTypeCode { get; }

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

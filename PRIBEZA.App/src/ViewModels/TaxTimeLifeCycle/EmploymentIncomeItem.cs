using System;
using PRIBEZA.App.Models.Services;
using Xamarin.Forms;

namespace PRIBEZA.App.ViewModels.TaxTimeLifeCycle
{
    /// <summary>
    /// One payer of the year's employment income: the payer's name and whether its income
    /// statement is tax ready. Two items are equal when both Name and StatusText match.
    /// </summary>
    public class EmploymentIncomeItem : IEquatable<EmploymentIncomeItem>
    {
        private const string TaxReady = "Tax ready";
        private const string NotTaxReady = "Not tax ready";

        /// <summary>
        /// A payroll record is not tax ready while its status code is 1 or 5, the codes the
        /// prefill summary reads as not finalised.
        /// </summary>
        public EmploymentIncomeItem(GetPaySumRecListResponseModel.PayrollSummaryRecordModel payrollSummary)
        {
            Name = payrollSummary.UnstructuredFullName;
            StatusText = payrollSummary.CoreProcessingTransactionStatusCode == 1 || payrollSummary.CoreProcessingTransactionStatusCode == 5
                ? NotTaxReady
                : TaxReady;
        }

        /// <summary>
        /// A payment summary in the prefill data names its payer and is tax ready.
        /// </summary>
        public EmploymentIncomeItem(IITRPrefillSummaryResponseModel.PrefillDataListViewModel prefillData)
        {
            Name = prefillData.PrefillValueText;
            StatusText = TaxReady;
        }

        public string Name { get; set; }

        public string StatusText { get; set; }

        /// <summary>
        /// The colour of the row's status bar: green when tax ready, orange when not.
        /// </summary>
        public Color TransactionStatusColor => StatusText == TaxReady ? Color.FromHex("#0E8387") : Color.FromHex("#E57200");

        public bool Equals(EmploymentIncomeItem item)
        {
            if (item == null)
            {
                return false;
            }
            return Name == item.Name && StatusText == item.StatusText;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as EmploymentIncomeItem);
        }

        public override int GetHashCode()
        {
            return (Name, StatusText).GetHashCode();
        }
    }
}

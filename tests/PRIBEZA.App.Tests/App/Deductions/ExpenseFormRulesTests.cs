/*
 * Tests run the expense form's own field rules, by setting a value on a field and calling its
 * Validate. Each test gets a new DeductionsTestServices with an empty database, and xUnit's call
 * to Dispose after the test gives back the previous services. The "Services" collection keeps
 * these tests from running in parallel with others in that collection.
 */
using System;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Models.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using PRIBEZA.App.ViewModels.Deductions.Expense;
using Xunit;

namespace PRIBEZA.App.Tests.App.Deductions
{
    /// <summary>
    /// The FluentValidation rules of the expense form: the years an expense may be dated in and
    /// the amounts it may hold. Blank amounts pass, since an expense may be saved incomplete.
    /// </summary>
    [Collection("Services")]
    public class ExpenseFormRulesTests : IDisposable
    {
        private readonly DeductionsTestServices _services = new DeductionsTestServices();

        public void Dispose() => _services.Dispose();

        /// <summary>
        /// The list item's client type decides which years the date rule accepts.
        /// </summary>
        private static GeneralExpenseViewModel Form(ClientType clientType) =>
            new GeneralExpenseViewModel(null, new GeneralExpenseListItemModel { ClientType = clientType });

        private static bool DateIsValid(GeneralExpenseViewModel form, DateTime date)
        {
            form.Date.Value = date;
            return form.Date.Validate();
        }

        [Fact]
        public void Dates_MustBeInAYearTheClientTypeCanClaimThatIsNotFutureOrUploaded()
        {
            // An upload record for financial year 2020 marks that year as uploaded, so a date such
            // as 1 December 2019 is refused with the uploaded message.
            new DeductionsUploadRecordDatabase().InsertOrUpdate(new DeductionsUploadRecord { FinancialYear = 2020 });
            var business = Form(ClientType.SoleTrader);
            var employee = Form(ClientType.Employee);

            // A business can claim from 1 July 2016, so 30 June 2016 fails, while an employee can
            // claim back to 30 June 2016 but not 30 June 2015.
            Assert.False(DateIsValid(business, new DateTime(2016, 6, 30)));
            Assert.True(DateIsValid(business, new DateTime(2016, 7, 1)));
            Assert.True(DateIsValid(employee, new DateTime(2016, 6, 30)));
            Assert.False(DateIsValid(employee, new DateTime(2015, 6, 30)));
            // A date a year ahead is refused as a future year.
            Assert.False(DateIsValid(employee, DateTime.Now.AddYears(1)));
            Assert.False(DateIsValid(employee, new DateTime(2019, 12, 1)));
            Assert.Equal("That financial year has been uploaded, so it can't be changed.", employee.Date.ErrorText);
        }

        [Fact]
        public void Amounts_MustBeNumbersWithinTheCostAndTheLargestAmount()
        {
            var form = Form(ClientType.Employee);
            form.Cost.Value = "50.00";

            // A blank amount passes, "abc" fails as not a number, 60 fails as above the cost of
            // 50, and 50 itself passes.
            form.ClaimAmount.Value = "";
            Assert.True(form.ClaimAmount.Validate());
            form.ClaimAmount.Value = "abc";
            Assert.False(form.ClaimAmount.Validate());
            form.ClaimAmount.Value = "60";
            Assert.False(form.ClaimAmount.Validate());
            form.ClaimAmount.Value = "50";
            Assert.True(form.ClaimAmount.Validate());
            form.GstAmount.Value = "50.01";
            // The GST rule also measures against the cost, so 50.01 fails where 50.00 is the cost.
            Assert.False(form.GstAmount.Validate());

            // One billion fails the largest-amount rule, even with a blank claim amount.
            form.Cost.Value = "1000000000";
            Assert.False(form.Cost.Validate());
        }
    }
}

/*
 * Tests of GeneralExpenseManager and GeneralIncomeManager, each run against its own
 * DeductionsTestServices, which is created with the test class instance and released in Dispose.
 * Each test saves records through the managers' Instance singletons and then reads back totals,
 * lookups or validation results. The Save helper builds an expense, saves it, and returns that
 * same object, so a test can read what the save set on it. Being in the "Services" collection
 * keeps these tests from running in parallel with other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Managers.Deductions;
using PRIBEZA.App.Models.Deductions;
using Xunit;

namespace PRIBEZA.App.Tests.App.Deductions
{
    /// <summary>
    /// What the expense and income summaries show: saved records counted in the financial year of
    /// their date, and the amounts an expense may hold.
    /// </summary>
    [Collection("Services")]
    public class GeneralExpenseManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets fresh services. The
        /// delete test's count of zero depends on the store starting without expenses.
        /// </summary>
        private readonly DeductionsTestServices _services = new DeductionsTestServices();

        public void Dispose() => _services.Dispose();

        /// <summary>
        /// Defaults to a WorkRelatedUniform expense for an Employee. It returns the instance it
        /// saved, so callers can read the PK and CreatedDate that SaveExpense stamped on it.
        /// </summary>
        private static GeneralExpenseModel Save(DateTime date, decimal? cost, decimal? claim, DeductionType type = DeductionType.WorkRelatedUniform, ClientType clientType = ClientType.Employee)
        {
            var expense = new GeneralExpenseModel { Date = date, Type = type, ClientType = clientType, Cost = cost, ClaimAmount = claim, Description = "Boots" };
            GeneralExpenseManager.Instance.SaveExpense(expense);
            return expense;
        }

        [Fact]
        public void ClaimTotals_GroupCompletedClaimsOfTheFinancialYearByMonthAndType()
        {
            // SoleTrader is left out, so the SoleTrader expense saved below must not be counted.
            var employee = new List<ClientType> { ClientType.Employee, ClientType.General };
            // Of the June records, only this one (40.5) and the gifts one (30) are expected to
            // count: a zero claim, a missing cost, and a SoleTrader client are all excluded,
            // giving 70.5.
            Save(new DateTime(2024, 6, 30), 50m, 40.5m);
            Save(new DateTime(2024, 6, 2), 30m, 30m, DeductionType.GiftsDonations, ClientType.General);
            Save(new DateTime(2024, 6, 3), 25m, 0m);
            Save(new DateTime(2024, 6, 4), null, 10m);
            Save(new DateTime(2024, 6, 5), 70m, 70m, DeductionType.AllOtherExpenses, ClientType.SoleTrader);
            // 1 July 2024 falls in financial year 2025, so it stays out of the 2024 totals and is
            // the only 2025 record.
            Save(new DateTime(2024, 7, 1), 60m, 60m);

            var months = GeneralExpenseManager.Instance.GetClaimAmountsByMonth(2024, employee).ToList();
            var types = GeneralExpenseManager.Instance.GetClaimAmountsByType(2024, employee).ToList();

            // Months are keyed by their first day, and only June 2024 holds counted records.
            Assert.Equal(new DateTime(2024, 6, 1), months.Single().Value);
            Assert.Equal(70.5m, months.Single().Value2);
            Assert.Equal(40.5m, types.Single(x => x.Value == DeductionType.WorkRelatedUniform).Value2);
            Assert.Equal(30m, types.Single(x => x.Value == DeductionType.GiftsDonations).Value2);
            // Two completed June expenses: the uniform one and the gifts one.
            Assert.Equal(2, GeneralExpenseManager.Instance.GetCompletedExpensesForMonth(new DateTime(2024, 6, 1), employee).Count());
            Assert.Equal(60m, GeneralExpenseManager.Instance.GetClaimAmountsByMonth(2025, employee).Single().Value2);
        }

        [Fact]
        public void SavingAndDeleting_StampTheDatesAndRemoveTheRecord()
        {
            // The first save sets CreatedDate on the returned instance, which is captured before
            // the second save.
            var expense = Save(new DateTime(2024, 6, 30), 50m, 40m);
            var created = expense.CreatedDate;

            expense.ClaimAmount = 45m;
            // Saving the same instance again updates the record rather than creating another one;
            // the test expects CreatedDate to stay the same while LastModified moves forward.
            GeneralExpenseManager.Instance.SaveExpense(expense);

            var stored = GeneralExpenseManager.Instance.GetExpense(expense.PK);
            Assert.NotEqual(default, created);
            Assert.Equal(created, stored.CreatedDate);
            Assert.True(stored.LastModified >= created);
            Assert.Equal(45m, stored.ClaimAmount);

            GeneralExpenseManager.Instance.DeleteExpense(expense);
            // After deleting the only expense, the count is expected to be zero.
            Assert.Equal(0, GeneralExpenseManager.Instance.CountExpenses());
        }

        /// <summary>
        /// Amounts are validated as text. 0 and 999999999.99 are the accepted bounds; 1000000000,
        /// negatives, text with letters, and empty text are all rejected.
        /// </summary>
        [Theory]
        [InlineData("0", true)]
        [InlineData("999999999.99", true)]
        [InlineData("1000000000", false)]
        [InlineData("-1", false)]
        [InlineData("12a", false)]
        [InlineData("", false)]
        public void ClaimAmounts_AreNumbersFromZeroToTheLargestAmount(string value, bool valid)
        {
            Assert.Equal(valid, GeneralExpenseManager.IsClaimAmountValid(value));
        }

        [Fact]
        public void IncomeWithGst_IsInsideOrOutsideTheRegisteredPeriods()
        {
            // 1 August 2023 falls in financial year 2024, and the record includes GST.
            GeneralIncomeManager.Instance.SaveIncome(new GeneralIncomeModel { TransactionDate = new DateTime(2023, 8, 1), Amount = 110m, GstIncluded = true, GstAmount = 10m, Description = "Invoice" });
            var august = new List<Models.DateRangeModel> { new Models.DateRangeModel(new DateTime(2023, 8, 1), new DateTime(2023, 8, 31)) };
            var september = new List<Models.DateRangeModel> { new Models.DateRangeModel(new DateTime(2023, 9, 1), new DateTime(2023, 9, 30)) };

            Assert.True(GeneralIncomeManager.Instance.HasIncomeWithGstInsideGstRegistrationPeriods(2024, august));
            Assert.False(GeneralIncomeManager.Instance.HasIncomeWithGstOutsideGstRegistrationPeriods(2024, august));
            Assert.False(GeneralIncomeManager.Instance.HasIncomeWithGstInsideGstRegistrationPeriods(2024, september));
            Assert.True(GeneralIncomeManager.Instance.HasIncomeWithGstOutsideGstRegistrationPeriods(2024, september));
            // With null periods, no GST income counts as inside, so all of it counts as outside.
            Assert.False(GeneralIncomeManager.Instance.HasIncomeWithGstInsideGstRegistrationPeriods(2024, null));
            Assert.True(GeneralIncomeManager.Instance.HasIncomeWithGstOutsideGstRegistrationPeriods(2024, null));
        }
    }
}

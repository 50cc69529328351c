/*
 * Tests sum expense claim amounts and income for a financial year, grouped as complete, incomplete
 * and private. The constructor registers a new TestSQLite, and xUnit builds a new instance for
 * each test, so each test starts on empty databases. The dates show financial year 2024 running
 * from 1 July 2023 to 30 June 2024.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Models.Deductions;
using Xunit;

namespace PRIBEZA.App.Tests.App.Data
{
    [Collection("Database")]
    public class ExpenseAndIncomeDatabaseTests
    {
        private readonly GeneralExpenseDatabase _expenses;

        public ExpenseAndIncomeDatabaseTests()
        {
            TestSQLite.Register();
            _expenses = new GeneralExpenseDatabase();
        }

        /// <summary>
        /// Every expense is a work-related uniform record; it is an employee's record with the
        /// description "Boots" unless the caller says otherwise.
        /// </summary>
        private void AddExpense(DateTime date, decimal? cost, decimal? claim, ClientType clientType = ClientType.Employee, string description = "Boots")
        {
            _expenses.InsertOrUpdate(new GeneralExpenseModel
            {
                Date = date,
                Type = DeductionType.WorkRelatedUniform,
                ClientType = clientType,
                Cost = cost,
                ClaimAmount = claim,
                Description = description
            });
        }

        [Fact]
        public void ClaimAmountsAreSummedByCompletePrivateAndIncompleteForTheClientTypes()
        {
            // Traced through the asserts: 80 and 40.5 are complete, giving 120.5. The zero claim
            // counts as private. The record with no cost and the one with a blank description are
            // the two incomplete ones. The sole trader's record is left out by the client type
            // filter, and the 1 July 2024 record falls in the next year.
            AddExpense(new DateTime(2023, 8, 1), 100m, 80m);
            AddExpense(new DateTime(2024, 6, 30), 50m, 40.5m);
            AddExpense(new DateTime(2023, 8, 2), 30m, 0m);
            AddExpense(new DateTime(2023, 8, 3), null, 10m);
            AddExpense(new DateTime(2023, 8, 4), 20m, 20m, description: "");
            AddExpense(new DateTime(2023, 8, 5), 70m, 70m, ClientType.SoleTrader);
            AddExpense(new DateTime(2024, 7, 1), 60m, 60m);

            var results = _expenses.GetClaimAmountsByCompleteAndPrivate(2024, new List<ClientType> { ClientType.Employee }).ToList();

            // The asserts read the sum from Value2 and the count from Value4.
            Assert.Equal(120.5m, results.Single(x => x.Value == "Complete").Value2);
            Assert.Equal(2, results.Single(x => x.Value == "Incomplete").Value4);
            Assert.Equal(1, results.Single(x => x.Value == "Private").Value4);
            Assert.Equal(120.5m, _expenses.GetTotalExpenses(2024, CompletionInclusion.Complete, new List<ClientType> { ClientType.Employee }));
            // Without a client type list the count is still 2, since the sole trader's record is
            // complete and the incomplete ones are the employee's.
            Assert.Equal(2, _expenses.CountRecords(2024, CompletionInclusion.Incomplete));
        }

        [Fact]
        public void IncomeIsSummedByCompleteAndIncompleteAndLessIncludedGst()
        {
            var income = new GeneralIncomeDatabase();
            // Traced through the asserts: the first two invoices are complete, 110 + 50 = 160. The
            // third claims GST but gives no GST amount, so it is the one incomplete record. Less
            // the 10 of included GST, the complete total is 150.
            income.InsertOrUpdate(new GeneralIncomeModel { TransactionDate = new DateTime(2023, 8, 1), Amount = 110m, GstIncluded = true, GstAmount = 10m, Description = "Invoice 1" });
            income.InsertOrUpdate(new GeneralIncomeModel { TransactionDate = new DateTime(2023, 8, 2), Amount = 50m, Description = "Invoice 2" });
            income.InsertOrUpdate(new GeneralIncomeModel { TransactionDate = new DateTime(2023, 8, 3), Amount = 20m, GstIncluded = true, Description = "Invoice 3" });

            var results = income.GetIncomeAmountsByIncompleteAndComplete(2024).ToList();

            Assert.Equal(160m, results.Single(x => x.Value == "Complete").Value2);
            Assert.Equal(1, results.Single(x => x.Value == "Incomplete").Value3);
            Assert.Equal(150m, income.GetTotalIncomeExclGst(2024, CompletionInclusion.Complete));
        }
    }
}

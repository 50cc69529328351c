/*
 * One test stores an upload record for a financial year and links a trip and an expense to it. It
 * then finds them again by year, trip id, upload id and expense id. The constructor registers a
 * new TestSQLite, so the test starts on empty databases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEZA.App.Data.Deductions;
using PRIBEZA.App.Models.Deductions.Upload;
using Xunit;

namespace PRIBEZA.App.Tests.App.Data
{
    [Collection("Database")]
    public class UploadRecordDatabaseTests
    {
        public UploadRecordDatabaseTests()
        {
            TestSQLite.Register();
        }

        [Fact]
        public void UploadedRecordsAreFoundByYearAndByTheRowsTheyLock()
        {
            var tripId = Guid.NewGuid();
            var expenseId = Guid.NewGuid();
            var uploads = new DeductionsUploadRecordDatabase();
            var trips = new DeductionsUploadTripRecordDatabase();
            var expenses = new DeductionsUploadExpenseRecordDatabase();

            // InsertOrUpdate returns the new record's key, which the links use and which the
            // asserts expect to differ from Guid.Empty.
            var uploadId = uploads.InsertOrUpdate(new DeductionsUploadRecord { FinancialYear = 2024 });
            trips.InsertOrReplace(new List<DeductionsUploadTripRecord> { new DeductionsUploadTripRecord { DeductionsUploadRecordId = uploadId, TripId = tripId } });
            expenses.InsertOrReplace(new List<DeductionsUploadExpenseRecord> { new DeductionsUploadExpenseRecord { DeductionsUploadRecordId = uploadId, ExpenseId = expenseId } });

            Assert.NotEqual(Guid.Empty, uploadId);
            Assert.Equal(uploadId, uploads.SelectByFinancialYear(2024).PK);
            // A year with no upload gives null, while a trip with no links gives an empty list
            // rather than null.
            Assert.Null(uploads.SelectByFinancialYear(2025));
            Assert.Equal(uploadId, trips.SelectByTripId(tripId).Single().DeductionsUploadRecordId);
            Assert.Empty(trips.SelectByTripId(Guid.NewGuid()));
            Assert.Equal(expenseId, expenses.SelectByDeductionsUploadRecordId(uploadId).Single().ExpenseId);
            Assert.NotNull(expenses.SelectByExpenseId(expenseId));
        }
    }
}

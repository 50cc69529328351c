using System;
using System.Collections.Generic;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions.Upload
{
    /// <summary>
    /// One upload of a financial year's deductions (table DeductionsUploadRecord). The child lists
    /// are held in their own tables and are not columns.
    /// </summary>
    public class DeductionsUploadRecord : IBaseDatabaseTable<Guid>
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public int FinancialYear { get; set; }

        [Ignore]
        public List<DeductionsUploadExpenseRecord> Expenses { get; set; } = new List<DeductionsUploadExpenseRecord>();

        [Ignore]
        public List<DeductionsUploadLogbookRecord> Logbooks { get; set; } = new List<DeductionsUploadLogbookRecord>();

        [Ignore]
        public List<DeductionsUploadTripRecord> Trips { get; set; } = new List<DeductionsUploadTripRecord>();

        [Ignore]
        public List<DeductionsUploadIncomeRecord> Incomes { get; set; } = new List<DeductionsUploadIncomeRecord>();
    }
}

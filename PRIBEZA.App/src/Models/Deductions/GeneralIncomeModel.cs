using System;
using PRIBEZA.App.Data.Interfaces;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// An income row in the user database (table GeneralIncomeModel). TransactionDate is stored as
    /// ticks.
    /// </summary>
    public class GeneralIncomeModel : IRecordModel
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public DateTime TransactionDate { get; set; }

        public decimal? Amount { get; set; }

        public bool GstIncluded { get; set; }

        public decimal? GstAmount { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The ReferenceCode of one of PaymentMethodManager's payment methods.
        /// </summary>
        public int PaymentMethod { get; set; }

        public string PhotoPath { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        /// The transaction date as list text.
        /// </summary>
        [Ignore]
        public string DisplayDate => TransactionDate.ToString("dd MMM yyyy");
    }
}

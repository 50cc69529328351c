using System;
using System.Collections.Generic;
using PRIBEZA.App.Data.Interfaces;
using PRIBEZA.App.Utilities;
using SQLite;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// An expense row in the user database (table GeneralExpenseModel). Date is stored as ticks.
    /// </summary>
    public class GeneralExpenseModel : IRecordModel
    {
        [PrimaryKey, AutoIncrement, Column("_id"), Unique]
        public Guid PK { get; set; }

        public DateTime Date { get; set; }

        public DeductionType Type { get; set; }

        public DeductionSubType SubType { get; set; }

        public ClientType ClientType { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The whole amount paid.
        /// </summary>
        public decimal? Cost { get; set; }

        /// <summary>
        /// The part of the cost claimed; an expense claiming nothing is completely private.
        /// </summary>
        public decimal? ClaimAmount { get; set; }

        public decimal? ClaimablePercentage { get; set; }

        public bool GstIncluded { get; set; }

        public decimal? GstAmount { get; set; }

        public Guid? VehicleId { get; set; }

        public string PhotoPath { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        /// Set by GstAdjustedClaimAmount: the expense is dated while the user was registered for
        /// GST. Not stored.
        /// </summary>
        [Ignore]
        public bool InGstRegistrationPeriod { get; set; }

        /// <summary>
        /// The expense date as list text.
        /// </summary>
        [Ignore]
        public string DisplayDate => Date.ToString("dd MMM yyyy");

        /// <summary>
        /// The claim amount, less the GST in it when the expense is dated while the user was
        /// registered for GST (the whole year, or one of the given periods).
        /// </summary>
        public decimal GstAdjustedClaimAmount(bool? registeredForGst, bool? registeredForGstWholeYear, List<DateRangeModel> gstRegisteredDates)
        {
            InGstRegistrationPeriod = registeredForGst == true &&
                                      (registeredForGstWholeYear == true || GstUtilities.IsDateRegisteredForGst(Date, gstRegisteredDates));

            var claimAmount = ClaimAmount ?? 0;
            if (!InGstRegistrationPeriod || !GstIncluded || !GstAmount.HasValue) return claimAmount;

            // The GST is taken off in the share the claim is of the cost.
            var share = Cost.HasValue && Cost.Value != 0 ? claimAmount / Cost.Value : 1;
            return claimAmount - GstAmount.Value * share;
        }
    }
}

using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// Opens a summary list: the financial year, how its records are grouped and which group is
    /// listed, and what to run once a record in it changes.
    /// </summary>
    public class GeneralSummaryListItemModel
    {
        /// <summary>
        /// The groupings a summary offers.
        /// </summary>
        public enum GeneralSummaryGroupType
        {
            Month,
            Category,
            Use,
            Method,
            Vehicle,
            Incomplete,
            Complete,
            Private
        }

        public int FinancialYear { get; set; }

        public GeneralSummaryGroupType GroupType { get; set; }

        /// <summary>
        /// The group listed: a month as "yyyy/MM/01", a category, use or method by its enum name,
        /// a vehicle by its registration; none for the incomplete, complete and private groups.
        /// </summary>
        public string GroupFilter { get; set; }

        /// <summary>
        /// The trip use types the list covers; all when null.
        /// </summary>
        public List<TripModel.TripUseType> TripTypes { get; set; }

        public ClientType ClientType { get; set; }

        public Action DataChangedCompletionHandler { get; set; }
    }
}

using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// Opens a logbook: the logbook itself or its id (none for a new one), the vehicle it is kept
    /// for, and what to run once it is saved or deleted.
    /// </summary>
    public class VehicleLogbookListItemModel
    {
        public VehicleLogbookModel LogbookModel { get; set; }

        public Guid? LogbookID { get; set; }

        public Guid? VehicleID { get; set; }

        public Action DataChangedCompletionHandler { get; set; }

        /// <summary>
        /// Runs when the logbook's row is tapped.
        /// </summary>
        public Action Tapped { get; set; }
    }
}

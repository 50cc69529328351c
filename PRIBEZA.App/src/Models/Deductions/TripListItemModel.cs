using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// Opens a trip: the saved trip to edit, or the vehicle a new trip is recorded for, and what
    /// to run once it is saved or deleted.
    /// </summary>
    public class TripListItemModel
    {
        public Guid? TripID { get; set; }

        public Guid? VehicleID { get; set; }

        public Action DataChangedCompletionHandler { get; set; }
    }
}

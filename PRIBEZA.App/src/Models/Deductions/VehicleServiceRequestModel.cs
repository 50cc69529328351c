using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// The records the vehicle service collates vehicles from.
    /// </summary>
    public class VehicleServiceRequestModel
    {
        /// <summary>
        /// The logbooks, one per vehicle.
        /// </summary>
        public IEnumerable<VehicleLogbookModel> Logbooks { get; set; } = new List<VehicleLogbookModel>();

        /// <summary>
        /// The trips.
        /// </summary>
        public IEnumerable<TripModel> Trips { get; set; } = new List<TripModel>();

        /// <summary>
        /// The vehicle expenses.
        /// </summary>
        public IEnumerable<GeneralExpenseModel> Expenses { get; set; } = new List<GeneralExpenseModel>();

        /// <summary>
        /// The use the trips are for.
        /// </summary>
        public TripModel.TripUseType TripType { get; set; }

        /// <summary>
        /// Whether the user is registered for GST.
        /// </summary>
        public bool RegisteredForGst { get; set; }

        /// <summary>
        /// Whether the user is registered for GST for the whole financial year.
        /// </summary>
        public bool RegisteredForGstWholeYear { get; set; }

        /// <summary>
        /// The periods of GST registration.
        /// </summary>
        public List<DateRangeModel> GSTRegisteredDates { get; set; }
    }
}

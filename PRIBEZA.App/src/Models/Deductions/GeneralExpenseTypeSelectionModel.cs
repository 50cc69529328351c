using System;
using System.Collections.Generic;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// The category picker's state, shared by the type and sub-type pages and returned to the
    /// expense form in GeneralExpenseTypeUpdatedMessage.
    /// </summary>
    public class GeneralExpenseTypeSelectionModel
    {
        /// <summary>
        /// The expense date, which decides the types and descriptions offered.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// The client types whose deduction types are offered.
        /// </summary>
        public List<ClientType> ClientTypes { get; set; }

        /// <summary>
        /// Whether a type with sub-types goes on to the sub-type page.
        /// </summary>
        public bool DrillDown { get; set; }

        public DeductionType DeductionType { get; set; }

        public DeductionSubType DeductionSubType { get; set; }

        /// <summary>
        /// Whether the expense is for a vehicle used for work, which narrows the car sub-types.
        /// </summary>
        public bool IsWorkVehicle { get; set; }
    }
}

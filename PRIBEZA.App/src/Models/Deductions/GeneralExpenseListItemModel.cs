using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// Opens the expense form: the expense to edit (none for a new one) and what to run once it is
    /// saved or deleted.
    /// </summary>
    public class GeneralExpenseListItemModel
    {
        public Guid? GeneralExpenseID { get; set; }

        /// <summary>
        /// The client type a new expense is recorded for until its category decides it.
        /// </summary>
        public ClientType ClientType { get; set; } = ClientType.Employee;

        /// <summary>
        /// Runs after a save or delete; when set it closes the form, otherwise the form closes itself.
        /// </summary>
        public Action DataChangedCompletionHandler { get; set; }
    }
}

using System;

namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// Opens the income form: the income to edit (none for a new one) and what to run once it is
    /// saved or deleted.
    /// </summary>
    public class GeneralIncomeListItemModel
    {
        public Guid? GeneralIncomeID { get; set; }

        /// <summary>
        /// Runs after a save or delete; when set it closes the form, otherwise the form closes itself.
        /// </summary>
        public Action DataChangedCompletionHandler { get; set; }
    }
}

namespace PRIBEZA.App.Managers.Deductions
{
    /// <summary>
    ///  This enum comprises of the keys in multidimensional result dictionary.
    /// </summary>
    public enum ReturnValueKey
    {
        ItemCount,
        ExpenseTotal,
        SelfEdGeneralExpense,
        SelfEdRepairExpense,
        SelfEdNonDeductibleExpense,
        /// <summary>
        /// Totals for the logbook and cents-per-km car expense methods are kept apart.
        /// </summary>
        LogbookMethodTotal,
        CentsPerKmMehtodTotal
    }
}

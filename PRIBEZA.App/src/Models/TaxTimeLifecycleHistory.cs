using System.Collections.Generic;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A flag per financial year text (such as "2023-24"), kept in settings for tax time screens.
    /// </summary>
    public class TaxTimeLifecycleHistory : Dictionary<string, bool>
    {
        /// <summary>
        /// Sets the flag of the financial year.
        /// </summary>
        public void Update(string financialYear, bool value)
        {
            this[financialYear] = value;
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace PRIBEZA.App.Models.Actions
{
    /// <summary>
    /// A codes table: the list of codes with their descriptions, read from a JSON array of
    /// { "Code": …, "Decode": … } items.
    /// </summary>
    public class CodesTable : List<CodesTableItem>
    {
        /// <summary>
        /// Returns the description of the code, or null when the table does not hold it.
        /// </summary>
        public string Get(string code)
        {
            return this.FirstOrDefault(x => x.Code == code)?.Decode;
        }
    }
}

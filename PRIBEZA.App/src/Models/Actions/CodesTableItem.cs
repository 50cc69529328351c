namespace PRIBEZA.App.Models.Actions
{
    /// <summary>
    /// One code of a codes table and its description.
    /// </summary>
    public class CodesTableItem
    {
        /// <summary>
        /// The code, e.g. "140".
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// What the code stands for.
        /// </summary>
        public string Decode { get; set; }

        /// <summary>
        /// The group the code belongs to, for tables that are filtered.
        /// </summary>
        public string Filter { get; set; }
    }
}

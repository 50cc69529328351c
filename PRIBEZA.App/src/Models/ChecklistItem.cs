namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A list row the user can tick, holding the value it stands for.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class ChecklistItem<T>
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public T Value { get; set; }

        /// <summary>
        /// Whether the user ticked the row.
        /// </summary>
        public bool Checked { get; set; }
    }
}

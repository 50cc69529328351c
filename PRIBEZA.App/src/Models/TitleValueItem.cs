namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A list row of a title and its value, with a separator line below it unless it is turned
    /// off.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class TitleValueItem<T> : BaseItem<T>
    {
        public string Title { get; set; }

        public T Value { get; set; }

        public bool HasSeparatorLine { get; set; } = true;
    }
}

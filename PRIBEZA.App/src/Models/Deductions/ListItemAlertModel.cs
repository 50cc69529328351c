namespace PRIBEZA.App.Models.Deductions
{
    /// <summary>
    /// A list row that shows a message in place of a record.
    /// </summary>
    public class ListItemAlertModel : ListItemTemplateModel
    {
        public ListItemAlertModel(Message message)
        {
            Message = message;
            Title = message?.Title;
            Description = message?.Description;
            IsSingleLineItem = true;
        }

        public Message Message { get; }
    }
}

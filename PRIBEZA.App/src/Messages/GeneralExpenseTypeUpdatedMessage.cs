using TinyMessenger;

namespace PRIBEZA.App.Messages
{
    /// <summary>
    /// Published when the type or sub type of an expense being edited is chosen.
    /// </summary>
    public class GeneralExpenseTypeUpdatedMessage : TinyMessageBase
    {
        /// <summary>
        /// Creates the message from its sender and the chosen type's model.
        /// </summary>
        public GeneralExpenseTypeUpdatedMessage(object sender, object model) : base(sender)
        {
            Model = model;
        }

        /// <summary>
        /// The model holding the chosen type.
        /// </summary>
        public object Model { get; }
    }
}

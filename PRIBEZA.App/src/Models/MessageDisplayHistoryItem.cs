using PRIBEZA.App.Configuration;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// Records that a message has been shown for a data item.
    /// </summary>
    public class MessageDisplayHistoryItem
    {
        #region Constructors
        /// <summary>
        /// Creates an empty item, for deserialization.
        /// </summary>
        public MessageDisplayHistoryItem()
        {
        }

        /// <summary>
        /// Creates an item for the message and the data item it was shown for.
        /// </summary>
        public MessageDisplayHistoryItem(string messageId, string uniqueDataId)
        {
            MessageId = messageId;
            UniqueDataId = uniqueDataId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The id of the message shown.
        /// </summary>
        public string MessageId { get; set; }

        /// <summary>
        /// The key of the data item the message was shown for.
        /// </summary>
        public string UniqueDataId { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Adds this item to the stored message display history.
        /// </summary>
        public void Add()
        {
            var history = Settings.MessageDisplayHistory;
            history.Add(this);
            Settings.MessageDisplayHistory = history;
        }
        #endregion
    }
}

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A notification shown by the device, such as the one shown while a GPS trip is tracked.
    /// </summary>
    public class NotificationMessage
    {
        /// <summary>
        /// The notification id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The channel the notification is posted on.
        /// </summary>
        public string ChannelId { get; set; }

        /// <summary>
        /// The title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The text.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The link opened when the notification is tapped.
        /// </summary>
        public string Uri { get; set; }
    }
}

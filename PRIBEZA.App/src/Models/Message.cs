using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// A message shown to the user: a dialog or an inline alert. Each message resource holds one
    /// as XML, for example
    /// &lt;Message Id="MSG0001" Type="OkCancel" AlertLevel="Warning"&gt;&lt;Title&gt;…&lt;/Title&gt;&lt;Description&gt;…&lt;/Description&gt;
    /// &lt;Response&gt;&lt;Item Type="Positive" Text="OK" /&gt;&lt;Item Type="Negative" Text="Cancel" /&gt;&lt;/Response&gt;&lt;/Message&gt;.
    /// </summary>
    [XmlRoot("Message")]
    public class Message
    {
        /// <summary>
        /// The message id, the name of its resource (such as MSG0001).
        /// </summary>
        [XmlAttribute("Id")]
        public string Id { get; set; }

        /// <summary>
        /// The kind of message.
        /// </summary>
        [XmlAttribute("Type")]
        public MessageType Type { get; set; } = MessageType.OK;

        /// <summary>
        /// How serious the message is.
        /// </summary>
        [XmlAttribute("AlertLevel")]
        public AlertLevel AlertLevel { get; set; } = AlertLevel.None;

        /// <summary>
        /// The title.
        /// </summary>
        [XmlElement("Title")]
        public string Title { get; set; }

        /// <summary>
        /// The text.
        /// </summary>
        [XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// The answers the user can give.
        /// </summary>
        [XmlElement("Response")]
        public MessageResponse Response { get; set; } = new MessageResponse();
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// The answers offered by a message.
    /// </summary>
    public class MessageResponse
    {
        /// <summary>
        /// The answers, in order.
        /// </summary>
        [XmlElement("Item")]
        public List<MessageResponseItem> Items { get; set; } = new List<MessageResponseItem>();
    }
}

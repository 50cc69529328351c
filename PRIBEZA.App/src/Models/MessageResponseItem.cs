using System.Xml.Serialization;

namespace PRIBEZA.App.Models
{
    /// <summary>
    /// One answer of a message: a button.
    /// </summary>
    public class MessageResponseItem
    {
        /// <summary>
        /// Whether the answer is positive, negative or neutral.
        /// </summary>
        [XmlAttribute("Type")]
        public ResponseItemType Type { get; set; }

        /// <summary>
        /// The button text.
        /// </summary>
        [XmlAttribute("Text")]
        public string Text { get; set; }
    }
}

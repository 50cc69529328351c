using System.IO;
using System.Xml.Serialization;
using PRIBEZA.App.Models;
using PRIBEZA.App.Resx;

namespace PRIBEZA.App.Extensions
{
    #region Public Classes
    /// <summary>
    /// Builds messages from the message resources.
    /// </summary>
    public static class MessageExtensions
    {
        #region Fields
        private static readonly XmlSerializer _serializer = new XmlSerializer(typeof(Message));
        #endregion

        #region Methods
        /// <summary>
        /// Reads a message from its resource value (the message as XML), filling {0}… in the title
        /// with the title parameter and in the description with the description parameters.
        /// </summary>
        /// <param name="resource">The resource value, such as MessageResources.MSG0001.</param>
        /// <param name="titleParameter">The value put in the title, or null.</param>
        /// <param name="descriptionParameters">The values put in the description, or null.</param>
        public static Message GetMessage(this string resource, string titleParameter = null, object[] descriptionParameters = null)
        {
            Message message;
            using (var reader = new StringReader(resource))
            {
                message = (Message)_serializer.Deserialize(reader);
            }

            if (titleParameter != null && message.Title != null)
            {
                message.Title = string.Format(message.Title, titleParameter);
            }

            if (descriptionParameters != null && message.Description != null)
            {
                message.Description = string.Format(message.Description, descriptionParameters);
            }

            return message;
        }

        /// <summary>
        /// Reads the message whose resource is named by the id, such as MSG0012.
        /// </summary>
        public static Message GetMessageById(this string messageId)
        {
            return MessageResources.ResourceManager.GetString(messageId, MessageResources.Culture).GetMessage();
        }
        #endregion
    }
    #endregion
}

using System.Xml;
using PRIBEZA.App.Session.Utilities;

namespace PRIBEZA.App.Session.Models
{
    /// <summary>
    /// A SOAP 1.2 fault answer. Its error is the innermost fault code value, the subcode where
    /// there is one, without its namespace prefix: for example "A951.29".
    /// </summary>
    internal class IsfResponse
    {
        #region Constructor
        internal IsfResponse(string soap)
        {
            try
            {
                var document = new XmlDocument();
                document.LoadXml(soap);

                var values = document.GetElementsByTagName("Value", "http://www.w3.org/2003/05/soap-envelope");
                if (values.Count > 0)
                {
                    var value = values[values.Count - 1].InnerText.Trim();
                    Error = value.Substring(value.IndexOf(':') + 1);
                }
            }
            catch (XmlException e)
            {
                ServiceUtilities.Logging.LogError(e);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The fault's error code, or null when the answer holds none.
        /// </summary>
        internal string Error { get; }
        #endregion
    }
}

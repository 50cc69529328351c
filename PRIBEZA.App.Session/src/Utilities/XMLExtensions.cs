using System.Text;
using System.Xml;

namespace PRIBEZA.App.Session.Utilities
{
    internal static class XMLExtensions
    {
        internal static string ToFormattedString(this XmlDocument document)
        {
            var stringBuilder = new StringBuilder();

            using (var xmlTextWriter = new XmlTextWriter(new CustomStringWriter(stringBuilder)))
            {
                // format the xml string
                xmlTextWriter.Formatting = Formatting.Indented;

                // write the xml document value to the string writer
                document.Save(xmlTextWriter);
            }

            // return the formatted xml string
            return stringBuilder.ToString();
        }

        /// <summary>
        /// StringWriter reports UTF-16 by default, and the XML declaration takes its encoding from
        /// the writer. The override below makes the declaration say UTF-8.
        /// </summary>
        private class CustomStringWriter : System.IO.StringWriter
        {
            public CustomStringWriter(StringBuilder stringBuilder) : base(stringBuilder)
            {

            }

            public override Encoding Encoding => Encoding.UTF8;
        }
    }
}

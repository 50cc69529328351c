/*
 * Attribute that holds one URL string, set by its only constructor.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class LinkAttribute : Attribute
    {
        public string Url { get; set; }

        public LinkAttribute(string url)
        {
            Url = url;
        }
    }
}

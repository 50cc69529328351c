/*
 * Attribute that holds a single format string given at construction; the property stays settable
 * afterwards.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class FormatAttribute : Attribute
    {
        public FormatAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; set; }
    }
}

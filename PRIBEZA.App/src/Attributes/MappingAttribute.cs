/*
 * Attribute that pairs a code with a decode text and an optional filter.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class MappingAttribute : Attribute
    {
        /// <summary>
        /// Leaves Code, Decode and Filter null unless they are set by name.
        /// </summary>
        public MappingAttribute()
        {
        }

        /// <summary>
        /// When only code and decode are given, Filter is an empty string, not null.
        /// </summary>
        public MappingAttribute(string code, string decode, string filter = "")
        {
            Code = code;
            Decode = decode;
            Filter = filter;
        }

        public string Code { get; set; }

        public string Decode { get; set; }

        public string Filter { get; set; }
    }
}

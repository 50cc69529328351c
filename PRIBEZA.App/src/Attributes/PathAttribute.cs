/*
 * Attribute that holds one path string supplied at construction.
 */
using System;

namespace PRIBEZA.App.Attributes
{
    public class PathAttribute : Attribute
    {
        public PathAttribute(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }
}

/*
 * Names a pattern string used for redaction; both values are set in the constructor and stay
 * writable.
 */
namespace PRIBEZA.App.Models.RedactPersonalIdentifiableInfo
{
    public class RedactPatternDocument
    {
        public RedactPatternDocument(string name, string pattern)
        {
            Name = name;
            Pattern = pattern;
        }

        public string Name { get; set; }

        public string Pattern { get; set; }
    }
}

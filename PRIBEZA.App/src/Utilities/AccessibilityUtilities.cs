using PRIBEZA.App.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace PRIBEZA.App.Utilities
{
    public class AccessibilityUtilities
    {
        /// <summary>
        /// Lookups use the default comparer, so only exact upper-case codes such as "NSW" match.
        /// </summary>
        static Dictionary<string, string> _states = new Dictionary<string, string>(){
                        {  "QLD",  "Queensland"   },
                        {  "SA",  "South Australia"   },
                        {  "NSW",  "New South Wales"   },
                        {  "ACT",  "Australian Capital Territory"   },
                        {  "NT",  "Northern Territory"   },
                        {  "VIC",  "Victoria"   },
                        {  "TAS",  "Tasmania"   },
                        {  "WA",  "Western Australia"   }
                    };

        /// <summary>
        /// This is a property, so every read builds a fresh dictionary. Lookups against it are
        /// exact and case-sensitive.
        /// </summary>
        static Dictionary<string, string> _acronyms => new Dictionary<string, string>
                {
                    { "PRIBEZA", "Australian Taxation Office" },
                    { "ABN", "Australian Business Number" },
                    { "ABR", "Australian Business Register" },
                    { "ACN", "Australian Company Number" },
                    { "GST", "Goods and Services Tax" },
                };

        /// <summary>
        /// Default accessibility map to customize the formatting for TalkBack/VoiceOver.
        /// </summary>
        static readonly List<KeyValuePair<string, string>> _defaultAccessibilityMap = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("pribeza.gov.au", "A T O dot gov dot A U."),
            new KeyValuePair<string, string>("ABN", "A B N "),
            new KeyValuePair<string, string>("ABR", "A B R"),
            new KeyValuePair<string, string>("ACN", "A C N "),
            new KeyValuePair<string, string>("PRIBEZA", "A T O "),
            new KeyValuePair<string, string>("AU", "A U "),
            new KeyValuePair<string, string>("GST", "G S T "),
            new KeyValuePair<string, string>("PSI", "P S I ")
        };

        /// <summary>
        /// Formats without a case return the text unchanged. For the character-separated formats
        /// the text must not be null.
        /// </summary>
        public static string FormatAccessibility(string automationPropertyName, TextToSpeechFormat format, string acronyms = null)
        {
            switch (format)
            {
                case TextToSpeechFormat.PostCode:
                case TextToSpeechFormat.AcronymSimple:
                case TextToSpeechFormat.ABN:
                case TextToSpeechFormat.VehicleRego:
                    // Separate out each character so talkback speaks each character individually space delimited
                    automationPropertyName = SeparateCharacters(automationPropertyName);
                    break;
                case TextToSpeechFormat.Currency:
                    // Ensure the currency is always spoken with the full word dollars
                    automationPropertyName = automationPropertyName + " dollars";
                    break;
                case TextToSpeechFormat.Distance:
                    // Ensure the distance is always spoken with the full word kilometers
                    automationPropertyName = automationPropertyName + " kilometers";
                    break;
                case TextToSpeechFormat.Percentage:
                    // Ensure the percentage is always spoken with the full word percent
                    automationPropertyName = automationPropertyName + " percent";
                    break;
                case TextToSpeechFormat.AcronymShortDescription:
                    if (acronyms != null)
                    {
                        // Find any acronyms in the text and separate out each character so talkback speaks them individually space delimited
                        List<string> entries = acronyms.Split(',').Select(x => x.Trim()).ToList();
                        foreach (string acronym in entries)
                        {
                            string fullText = SeparateCharacters(acronym);
                            // Replace is ordinal and case-sensitive and hits every occurrence,
                            // even inside longer words: with acronyms "ABN", "ABNs" becomes "A B
                            // Ns".
                            automationPropertyName = automationPropertyName.Replace(acronym, fullText);
                        }
                    }
                    else
                    {
                        // Separate out each character so talkback speaks each character individually space delimited
                        automationPropertyName = SeparateCharacters(automationPropertyName);
                    }
                    break;
                case TextToSpeechFormat.AcronymLongDescription:
                    if (acronyms != null)
                    {
                        // Find any acronyms in the text and replace them with the full text variant for TalkBack
                        List<string> entries = acronyms.Split(',').Select(x => x.Trim()).ToList();
                        foreach (string acronym in entries)
                        {
                            // Acronyms without an entry in _acronyms are left as written.
                            if (_acronyms.TryGetValue(acronym, out string fullText))
                            {
                                automationPropertyName = automationPropertyName.Replace(acronym, fullText);
                            }
                        }
                    }
                    else
                    {
                        // Find the full text variant for a single acronym for TalkBack
                        if (_acronyms.TryGetValue(automationPropertyName, out string fullText))
                        {
                            // The full name replaces the text only when the whole text equals a
                            // key, such as "GST".
                            automationPropertyName = fullText;
                        }
                    }
                    break;
                // An unknown or differently cased code falls through, and the text is returned
                // unchanged.
                case TextToSpeechFormat.States:
                    // Convert state acronyms to full text values
                    if (_states.TryGetValue(automationPropertyName, out string stateText))
                        return stateText;
                    break;
            }

            return automationPropertyName;
        }

        /// <summary>
        /// Transforms text to meet accessibility criteria
        /// 
        /// Current, transformations include
        /// - Replace acronyms with spelled acronyms
        ///      <see cref="_defaultAccessibilityMap"/>
        /// </summary>
        /// <param name="text">Text to transform</param>
        /// <returns>Transformed text</returns>
        public static string TransformAccessibilityText(string text, List<KeyValuePair<string, string>> accessibilityMap = null)
        {
            // Null becomes an empty string, and whitespace-only text is returned as is. A null or
            // empty custom map falls back to the default map.
            if (string.IsNullOrWhiteSpace(text))
            {
                return text ?? string.Empty;
            }

            // Use the remote accessibility map if provided or use the default
            List<KeyValuePair<string, string>> map = accessibilityMap?.Count > 0 ? accessibilityMap : _defaultAccessibilityMap;

            // Place all the accessibility map keys into a regex grouping condition
            string mapKeys = string.Join("|", map.Select(p => p.Key));

            // Regex pattern will dynamically replace any text values configured in the accessibility map
            // Replaces (^|\W)(map keys go here)(\W|$) with group replacement $1{map value}$3
            //
            // Regex above captures 
            //  (^|\W) - a word boundary prior to the key text
            //  [mapKeys] - any key in the access map defined either from default or server map
            //  (\W|$) - a word boundary after to the key text
            return Regex.Replace(text, $@"(^|[^\w])({mapKeys})([^\w]|$)", match =>
            {
                // Keys are joined into the pattern unescaped, so they act as regex fragments; the
                // dots in "pribeza.gov.au" match any character. Alternation takes the first key
                // that fits, so a longer key must come before any key it starts with. The domain
                // is listed before "PRIBEZA" for that reason. Example: "Visit pribeza.gov.au
                // now" becomes "Visit A T O dot gov dot A U. now".
                string preceded = match.Groups[1].Value;
                string mapKey = match.Groups[2].Value;
                string followed = match.Groups[3].Value;

                // Replace text with the matched value from the accessibility map configuration
                string mapValue = map.First(kvp => string.Equals(kvp.Key, mapKey, StringComparison.OrdinalIgnoreCase)).Value;
                return $"{preceded}{mapValue}{followed}";
            }, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Scales the value according to the current platform setting value for accessibility font size
        /// </summary>
        /// <param name="value">Value to scale</param>
        /// <returns>Scaled value</returns>
        public static double GetAccessibilityScaledValue(double value)
        {
            // For example, a multiplier of 1.2 turns 20 into 24.
            double percent = ServiceUtilities.Accessibility.GetAccessibilityScaledMultiplier();
            return value * percent;
        }

        /// <summary>
        /// Scales the value according to the current platform setting value for accessibility font size
        /// </summary>
        /// <param name="value">Value to scale</param>
        /// <returns>Scaled value</returns>
        public static int GetAccessibilityScaledValue(int value)
        {
            // Math.Round uses banker's rounding. At a multiplier of 1.5, 15 gives 22.5 and rounds
            // to 22, while 13 gives 19.5 and rounds to 20.
            return (int)Math.Round(GetAccessibilityScaledValue((double)value));
        }

        /// <summary>
        /// Splits each character within the text string with a space to ensure TalkBack/VoiceOver
        /// reads each character
        /// </summary>
        /// <param name="text">Text to format</param>
        /// <returns>Text with separated characters</returns>
        static string SeparateCharacters(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char letter in text)
            {
                sb.Append(letter);
                sb.Append(' ');
            }

            // TrimEnd drops the space after the last character, so "ABN" gives "A B N". Empty text
            // gives an empty string.
            return sb.ToString().TrimEnd();
        }
    }
}

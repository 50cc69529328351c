/*
 * Rewrites display text into a form better suited to screen-reader readout. ApplyAccessibility
 * runs three passes in a fixed order, and each pass runs only when its settings object is present:
 * acronym rewriting, then configured text replacements, then digit spell-out. Each pass works on
 * the output of the one before it, so replacement patterns see acronyms that are already expanded.
 * Acronyms are found with a capital-letter regex and replaced with an override description, an
 * entry from Values.Acronyms, or their letters spaced apart. Numbers are spelled out by putting a
 * space between their characters.
 */
namespace PRIBEZA.App.Auth.Extensions
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIBEZA.App.Auth.Common;
    using PRIBEZA.App.Auth.Models.Accessibility;
    using static PRIBEZA.App.Auth.Utilities.ServiceUtilities;
    using System.Text.RegularExpressions;
    using Xamarin.Essentials;

    internal static class AccessibilityStringExtensions
    {
        /// <summary>
        /// A spell-out match that starts with one of these strings is left unchanged.
        /// </summary>
        private static readonly List<string> NON_COMPLY_NUMBER_KEYS_START_WITH = new List<string> { "$", "-" };
        /// <summary>
        /// A match that ends with one of these strings is left unchanged. The ending check
        /// lowercases the value first, so "KM" and "Km." are caught too.
        /// </summary>
        private static readonly List<string> NON_COMPLY_NUMBER_KEYS_END_WITH = new List<string> { "km", "km." };

        /// <summary>
        /// The regex needs at least two characters. The first is a capital, or a run of digits and
        /// then a capital, and the rest are capitals or digits. For example, "See NSW and 12B3 or
        /// I" yields "NSW" and "12B3" but not "I". Repeated acronyms appear once per occurrence.
        /// The exclusion check is an exact, case-sensitive list lookup.
        /// </summary>
        internal static List<string> GetAcronyms(this string text, List<string> exclusiveAcronyms = null)
        {
            var result = new List<string>();
            var regexExpression = new Regex(@"([A-Z]|\d+[A-Z])[A-Z\d]+");

            if (string.IsNullOrEmpty(text))
            {
                return result;
            }

            var regex = regexExpression.Matches(text);
            foreach (var item in regex)
            {
                var acronym = item.ToString();
                if (exclusiveAcronyms == null || !exclusiveAcronyms.Contains(acronym))
                {
                    result.Add(item.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Null or empty text is returned as is, without the pre and post readout text.
        /// settingsModel itself is dereferenced, so it must not be null. The result always keeps
        /// the two joining spaces, so "a" with null pre and post text gives " a ".
        /// </summary>
        internal static string ApplyAccessibility(this string text, AccessibilitySettingsItem settingsModel)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            string convertedText = text;

            if (settingsModel.AcronymSettings != null)
            {
                convertedText = ApplyAcronyms(convertedText, settingsModel.AcronymSettings);
            }

            if (settingsModel.ReplaceReadoutTextSettings != null)
            {
                convertedText = ApplyReplaceReadoutText(convertedText, settingsModel.ReplaceReadoutTextSettings);
            }

            if (settingsModel.SpelloutDigitSettings != null)
            {
                convertedText = ApplySpelloutDigits(convertedText, settingsModel.SpelloutDigitSettings.DigitCountBeforeSpellout);
            }

            return $"{settingsModel.PreReadoutText} {convertedText} {settingsModel.PostReadoutText}";
        }

        /// <summary>
        /// A non-empty inclusive list keeps only the found acronyms that it also names, and
        /// Intersect drops duplicates too. For each acronym, an override wins, then
        /// Values.Acronyms, then letter spacing if that is enabled. Each Replace works on the whole
        /// string and changes every occurrence, so a duplicate later in the list finds nothing left
        /// to replace.
        /// </summary>
        private static string ApplyAcronyms(this string text, AcronymSettingsItem acronymSettings)
        {
            var convertedText = text;
            var acronyms = GetAcronyms(convertedText, acronymSettings.ExclusiveAcronymList);
            var inclusiveAcronyms = acronymSettings.InclusiveAcronymList;
            if (inclusiveAcronyms != null && inclusiveAcronyms.Any())
            {
                acronyms = inclusiveAcronyms.Intersect(acronyms).ToList();
            }

            foreach (var item in acronyms)
            {
                // The override list is optional, and the match is exact and case-sensitive.
                var overrideItem = acronymSettings.OverrideAcronymDescriptionList?.Find(x => x.Acronym.Equals(item));
                if (overrideItem != null)
                {
                    convertedText = convertedText.Replace(item, overrideItem.ShortDescription);
                }
                else if (Values.Acronyms.ContainsKey(item))
                {
                    var acronym = Values.Acronyms[item];
                    // ReadoutType chooses which of the two stored descriptions is read out.
                    var value = acronymSettings.ReadoutType == AcronymReadoutTypes.ShortDescription ? acronym.ShortDescription : acronym.LongDescription;
                    convertedText = convertedText.Replace(item, value);
                }
                else if (acronymSettings.ConvertAnyCapitalWordAsAcronym)
                {
                    // For example, "ABC" becomes "A B C", so each letter is read on its own.
                    var delimeter = AddSpaceToEveryCharacter(item);
                    convertedText = convertedText.Replace(item, delimeter);
                }
            }

            return convertedText;
        }

        /// <summary>
        /// Items apply in list order, and each sees the text left by earlier items. Null input also
        /// returns an empty string.
        /// </summary>
        private static string ApplyReplaceReadoutText(this string text, List<ReplaceReadoutTextSettingsItem> replaceTextItems)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var convertedText = text;

            foreach (var item in replaceTextItems)
            {
                var readoutText = item.ReadoutText;
                if (!string.IsNullOrEmpty(item.RegexPattern))
                {
                    // All matches are collected before any replacement. For each match,
                    // GetReadoutText (when set) computes the readout from the matched text. An
                    // empty readout leaves that match in place.
                    var regexExpression = new Regex(item.RegexPattern);
                    var regex = regexExpression.Matches(convertedText);
                    foreach (var match in regex)
                    {
                        var matchText = match.ToString();
                        if (item.GetReadoutText != null)
                        {
                            readoutText = item.GetReadoutText.Invoke(matchText);
                        }

                        if (!string.IsNullOrEmpty(readoutText))
                        {
                            convertedText = convertedText.Replace(matchText, readoutText);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(item.SearchText))
                {
                    // Without ReadoutText the readout comes from GetReadoutText when it is set. A null
                    // readout deletes every occurrence of SearchText.
                    if (string.IsNullOrEmpty(readoutText) && item.GetReadoutText != null)
                    {
                        readoutText = item.GetReadoutText.Invoke(item.SearchText);
                    }

                    convertedText = convertedText.Replace(item.SearchText, readoutText);
                }
                else
                {
                    readoutText = item.GetReadoutText == null ? item.ReadoutText : item.GetReadoutText.Invoke(item.SearchText);
                    if (!string.IsNullOrEmpty(readoutText) && !string.IsNullOrEmpty(item.SearchText))
                    {
                        convertedText = convertedText.Replace(item.SearchText, readoutText);
                    }
                }
            }

            return convertedText;
        }

        private static string ApplySpelloutDigits(this string text, int digitCountBeforeSpellout = 0)
        {
            // The pattern needs whitespace on both sides of the digits, so the text is padded with
            // a space at each end to catch numbers at the start or end. For example, "Call 1234
            // now" with a threshold of 3 matches "1234" (length 4 > 3) and gives "Call 1 2 3 4
            // now". A match uses up its trailing space, so in "12 34" only "12" is matched.
            var regexExpression = new Regex(@"(\$)*(\s)[0-9]+[.]*(\s)(km|Km|KM)*[.]*");
            var regex = regexExpression.Matches(" " + text + " ");
            string convertedText = text;

            foreach (var item in regex)
            {
                string textContainNumber = item.ToString().Trim();

                // The length counted is that of the trimmed match, so a trailing dot or "km"
                // counts toward the threshold. The default of 0 spells out every number.
                if (!IsValidWholeNumberFormat(textContainNumber) || textContainNumber.Length <= digitCountBeforeSpellout)
                {
                    continue;
                }

                string digitWithSpace = AddSpaceToEveryCharacter(textContainNumber);

                convertedText = convertedText.Replace(textContainNumber, digitWithSpace);
            }

            return convertedText;
        }

        /// <summary>
        /// Returns false for values that start with "$" or "-", or that end (in any case) with "km"
        /// or "km.". These values are then left as they are.
        /// </summary>
        private static bool IsValidWholeNumberFormat(this string value)
        {
            var isValidToCheck
                = !NON_COMPLY_NUMBER_KEYS_START_WITH.Any(x => value.StartsWith(x))
                && !NON_COMPLY_NUMBER_KEYS_END_WITH.Any(x => value.ToLower().EndsWith(x));

            var hasDot = value.IndexOf('.');

            return isValidToCheck && hasDot > -1 && hasDot == value.Length - 1 ? true : isValidToCheck;
        }

        /// <summary>
        /// Spaces are inserted from the end backwards, so the indexes still to visit are not moved
        /// by earlier inserts. For example, "123" becomes "1 2 3". Null is returned as null, and
        /// text of one character is returned unchanged.
        /// </summary>
        internal static string AddSpaceToEveryCharacter(this string text)
        {
            var output = text;
            if (output != null)
            {
                for (int i = output.Length - 1; i >= 1; i--)
                {
                    output = output.Insert(i, " ");
                }
            }

            return output;
        }

        /// <summary>
        /// Keeps only letters before the lookup, so "N.S.W." is looked up as "NSW". Returns the
        /// long description, or an empty string when there is no entry.
        /// </summary>
        internal static string GetAcronymDescription(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var acronym = string.Empty;
            foreach (var item in text.ToCharArray())
            {
                if (char.IsLetter(item))
                {
                    acronym += item.ToString();
                }
            }

            if (Values.Acronyms.ContainsKey(acronym))
            {
                return Values.Acronyms[acronym].LongDescription;
            }

            return string.Empty;
        }

        /// <summary>
        /// Empty pieces are dropped before trimming, so "a,,b" gives "a" and "b", while "a, ,b"
        /// gives "a", "" and "b".
        /// </summary>
        internal static List<string> ToListWithDelimiter(this string text, char delimiter)
        {
            var result = new List<string>();

            if (string.IsNullOrEmpty(text))
            {
                return result;
            }

            var itemSplitByDelimiter = text.Split(delimiter);
            foreach (var item in itemSplitByDelimiter)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    result.Add(item.Trim());
                }
            }

            return result;
        }
    }
}

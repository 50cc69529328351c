using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PRIBEZA.App.Auth.Common;
using PRIBEZA.App.Auth.Models.Accessibility;

namespace PRIBEZA.App.Session.Extensions
{
    internal static class AccessibilityStringExtensions
    {
        #region Public Methods

        /// <summary>
        /// Matches runs of two or more capitals or digits that start with a capital, or with digits
        /// followed by a capital. For example, "Use 2FA for TFN" gives ["2FA", "TFN"]. A lone "I"
        /// never matches, and repeats are kept. Exclusions are exact and case-sensitive.
        /// </summary>
        internal static List<string> GetAcronyms(this string text, List<string> exclusiveAcronyms = null)
        {
            var acronyms = new List<string>();
            var regex = new Regex("([A-Z]|\\d+[A-Z])[A-Z\\d]+");

            if (string.IsNullOrEmpty(text))
            {
                // early exit with an empty list
                return acronyms;
            }
            
            foreach (var match in regex.Matches(text))
            {
                var matchedStr = match.ToString();
                if (exclusiveAcronyms == null || !exclusiveAcronyms.Contains(matchedStr))
                {
                    acronyms.Add(match.ToString());
                }
            }

            return acronyms;
        }

        /// <summary>
        /// The steps run in a fixed order: acronyms, then replacement text, then digit spelling.
        /// Each step sees the output of the one before. Null or empty text is returned without the
        /// pre and post text.
        /// </summary>
        internal static string ApplyAccessibility(this string text, AccessibilitySettingsItem settingsModel)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var outputText = text;

            // Applying Acronyms
            if (settingsModel.AcronymSettings != null)
            {
                outputText = outputText.ApplyAcronyms(settingsModel.AcronymSettings);
            }

            // Applying Replace Readout Text
            if (settingsModel.ReplaceReadoutTextSettings != null)
            {
                outputText = outputText.ApplyReplaceReadoutText(settingsModel.ReplaceReadoutTextSettings);
            }

            // Applying Spell Out Digits
            if (settingsModel.SpelloutDigitSettings != null)
            {
                outputText = outputText.ApplySpelloutDigits(settingsModel.SpelloutDigitSettings.DigitCountBeforeSpellout);
            }

            // Applying Prepend & Append Readout Text
            return $"{settingsModel.PreReadoutText} {outputText} {settingsModel.PostReadoutText}";
        }

        /// <summary>
        /// Puts a space between characters, so "1001" becomes "1 0 0 1". The loop runs from the end
        /// so earlier indices stay valid after each insert. Null is returned as null, and one
        /// character is left unchanged.
        /// </summary>
        internal static string AddSpaceToEveryCharacter(this string text)
        {
            var outputText = text;

            if (outputText != null)
            {
                for (var i = outputText.Length - 1; i >= 1; i--)
                {
                    outputText = outputText.Insert(i, " ");
                }
            }

            return outputText;
        }

        internal static string GetAcronymDescription(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            // Remove the non-capital letters. For example: word* => w
            // 2FA+ => FA, F2F- => FF etc...
            var extractedString = string.Empty;
            // Keeps every letter, in any case, and drops digits and symbols before the lookup. A
            // text with no entry gives an empty string.
            foreach (var ch in text.ToCharArray())
            {
                if (char.IsLetter(ch))
                {
                    extractedString += ch.ToString();
                }
            }

            return Values.Acronyms.ContainsKey(extractedString) ? Values.Acronyms[extractedString].LongDescription : string.Empty;
        }

        internal static List<string> ToListWithDelimiter(this string text, char delimiter)
        {
            var list = new List<string>();

            if (string.IsNullOrEmpty(text))
            {
                // early exit with an empty list
                return list;
            }

            // Empty pieces are dropped before trimming, so "a, b,,c" with ',' gives ["a","b","c"].
            // A piece of only spaces is kept as "".
            var commaSplitResult = text.Split(delimiter);
            foreach (var item in commaSplitResult)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    list.Add(item.Trim());
                }
            }

            return list;
        }

        #endregion

        #region Apply Accessibility Private Methods

        /// <summary>
        /// Replace acronyms with correct short/long descriptions.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="acronymSettings">Acronym settings.</param>
        private static string ApplyAcronyms(this string text, AcronymSettingsItem acronymSettings)
        {
            var outputText = text;

            // Get a list of acronyms
            var acronymList = outputText.GetAcronyms(acronymSettings.ExclusiveAcronymList);

            // Filter acronym list with inclusive list if needed
            var inclusiveAcronymList = acronymSettings.InclusiveAcronymList;
            if (inclusiveAcronymList != null && inclusiveAcronymList.Any())
            {
                // Intersect follows the order of the inclusive list and removes duplicates.
                // Acronyms missing from that list are left untouched.
                acronymList = inclusiveAcronymList.Intersect(acronymList).ToList();
            }

            // Loop and replace all acronyms
            foreach (var acronym in acronymList)
            {
                // Replace Non-Comply Acronyms first if exists
                var overridAcronym = acronymSettings.OverrideAcronymDescriptionList?.Find(x => x.Acronym.Equals(acronym));
                // An override wins over the dictionary and over spacing, and it always uses
                // ShortDescription whatever ReadoutType is set.
                if (overridAcronym != null)
                {
                    outputText = outputText.Replace(acronym, overridAcronym.ShortDescription);
                }
                else if (Values.Acronyms.ContainsKey(acronym))
                {
                    // Fetch short/long description
                    var acronymItem = Values.Acronyms[acronym];
                    // Any ReadoutType other than ShortDescription reads the long description.
                    var acronymReadoutTextToSpeak = acronymSettings.ReadoutType == AcronymReadoutTypes.ShortDescription
                        ? acronymItem.ShortDescription
                        : acronymItem.LongDescription;

                    // Replace acronym with its short/long description
                    outputText = outputText.Replace(acronym, acronymReadoutTextToSpeak);
                }
                else if (acronymSettings.ConvertAnyCapitalWordAsAcronym)
                {
                    // Acronyms conversion - Capital letter spaced out e.g., PRIBEZA -> A T O
                    var formattedAcronym = acronym.AddSpaceToEveryCharacter();
                    // string.Replace changes every occurrence at once, so a later repeat of the
                    // same acronym in the list finds nothing left to change.
                    outputText = outputText.Replace(acronym, formattedAcronym);
                }
            }

            return outputText;
        }

        /// <summary>
        /// Applies to replace text.
        /// </summary>
        /// <returns>The replace text.</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaceTextItems">Replace text items.</param>
        private static string ApplyReplaceReadoutText(this string text, List<ReplaceReadoutTextSettingsItem> replaceTextItems)
        {
            // Empty text gives string.Empty here, even though the caller never passes empty text.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            var outputText = text;

            // For each text readout item, replace text with it
            foreach (var readoutItem in replaceTextItems)
            {
                // When GetReadoutText is set, each match overwrites readoutText, and the last
                // value carries over to the next match.
                var readoutText = readoutItem.ReadoutText;

                // Regular Expression Pattern
                if (!string.IsNullOrEmpty(readoutItem.RegexPattern))
                {
                    var regex = new Regex(readoutItem.RegexPattern);

                    // Matches come from the text as it was before this item's replacements. Items
                    // run in list order, and each item sees the output of the one before.
                    foreach (var match in regex.Matches(outputText))
                    {
                        var matchedStr = match.ToString();

                        // If there is function for overriding the readout text get the overridden one
                        if (readoutItem.GetReadoutText != null)
                        {
                            readoutText = readoutItem.GetReadoutText(matchedStr);
                        }

                        // If readout text or overridden one is available, then replace it.
                        if (!string.IsNullOrEmpty(readoutText))
                        {
                            outputText = outputText.Replace(matchedStr, readoutText);
                        }
                    }
                }
                // To handle exact text
                else if (!string.IsNullOrEmpty(readoutItem.SearchText))
                {
                    // Without ReadoutText the readout comes from GetReadoutText when it is set.
                    if (string.IsNullOrEmpty(readoutText) && readoutItem.GetReadoutText != null)
                    {
                        readoutText = readoutItem.GetReadoutText(readoutItem.SearchText);
                    }

                    outputText = outputText.Replace(readoutItem.SearchText, readoutText);
                }
                else
                {
                    // If there is function for overriding the readout text get the overridden one
                    readoutText = readoutItem.GetReadoutText == null ? readoutItem.ReadoutText : readoutItem.GetReadoutText(readoutItem.SearchText);
                    if (!string.IsNullOrEmpty(readoutText) && !string.IsNullOrEmpty(readoutItem.SearchText))
                    {
                        outputText = outputText.Replace(readoutItem.SearchText, readoutText);
                    }
                }
            }

            return outputText;
        }

        /// <summary>
        /// Numbers that start with "$" or "-", or end in "km" in any case, are read as whole values
        /// and not spelled out.
        /// </summary>
        private static readonly List<string> NON_COMPLY_NUMBER_KEYS_START_WITH = new List<string> { "$", "-" };
        private static readonly List<string> NON_COMPLY_NUMBER_KEYS_END_WITH = new List<string> { "km", "km." };

        private static string ApplySpelloutDigits(this string text, int digitCountBeforeSpellout = 0)
        {
            // replace numbers longer than digitCountBeforeSpellout with the format "spell out each of the numbers" e.g., 1001 -> 1 0 0 1
            var regex = new Regex(@"(\$)*(\s)[0-9]+[.]*(\s)(km|Km|KM)*[.]*");
            // The number must have whitespace on both sides, so the padding lets a number at the
            // very start or end match. With digitCountBeforeSpellout 4, "Call 131142 now" becomes
            // "Call 1 3 1 1 4 2 now". A limit of 0 spells out every number, and "5 km" is left as
            // it is.
            var matches = regex.Matches($" {text} "); // Need padding spaces for detecting last one digit.

            var outputText = text;
            foreach (var match in matches)
            {
                var matchedString = match.ToString().Trim();

                if (matchedString.IsValidWholeNumberFormat() && matchedString.Length > digitCountBeforeSpellout)
                {
                    var formattedDigit = matchedString.AddSpaceToEveryCharacter();
                    outputText = outputText.Replace(matchedString, $"{formattedDigit}");
                }
            }

            return outputText;
        }

        /// <summary>
        /// The regex has already ensured the digits, so this only applies the prefix and suffix
        /// exclusions.
        /// </summary>
        private static bool IsValidWholeNumberFormat(this string value)
        {
            bool isWholeNumber = !NON_COMPLY_NUMBER_KEYS_START_WITH.Any(x => value.StartsWith(x)) &&
                                 !NON_COMPLY_NUMBER_KEYS_END_WITH.Any(x => value.ToLower().EndsWith(x));
            var dotIndex = value.IndexOf('.');
            if (isWholeNumber && dotIndex > -1 && dotIndex == value.Length - 1)
            {
                return true;
            }
            return isWholeNumber;
        }

        #endregion
    }
}
